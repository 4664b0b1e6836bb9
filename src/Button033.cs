/*
 * A press shows the image, asks the puzzle to check its condition and plays the element's audio.
 * Release hides the image again unless the puzzle reports itself complete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Button033 : Element, IPointerDownHandler, IPointerUpHandler
{
    public Image image;

    [Space]
    public Puzzle033 puzzle;


    public void OnPointerDown(PointerEventData eventData)
    {
        image.SetAlpha(1);

        puzzle.CheckCondition();

        audio.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(puzzle.isComplete == false)
        {
            image.SetAlpha(0);
        }
    }
}
