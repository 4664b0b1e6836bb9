/*
 * While held, the button image is shown; each press asks the puzzle to check its condition and
 * plays the button's sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CheckButton040 : Element, IPointerDownHandler, IPointerUpHandler
{
    public Puzzle040 puzzle;


    public void OnPointerDown(PointerEventData eventData)
    {
        this.image.SetAlpha(1f);
        puzzle.OnCheckButtonAction();
        this.audio.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.image.SetAlpha(0f);
    }
}
