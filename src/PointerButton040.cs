/*
 * While pressed, the button shows onSprite instead of its Awake sprite. Each press toggles the
 * item under the pointer dial through the puzzle and plays the button's sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerButton040 : Element, IPointerDownHandler, IPointerUpHandler
{
    public Puzzle040 puzzle;

    [Space]
    public Image image;
    public Sprite onSprite;
    Sprite offSprite;
    private void Awake()
    {
        offSprite = this.image.sprite;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        image.sprite = onSprite;
        puzzle.OnPointerButtonAction();
        this.audio.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        image.sprite = offSprite;
    }
}
