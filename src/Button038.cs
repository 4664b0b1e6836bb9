/*
 * Pressing makes the button image fully opaque, sends this button's value to the password listener
 * and replays the indicator flash; releasing hides the image again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Button038 : Element, IPointerDownHandler, IPointerUpHandler
{
    public string value;
    public PasswordListener passwordListener;
    public Indicator038 indicator;
    public void OnPointerDown(PointerEventData eventData)
    {
        this.image.SetAlpha(1f);
        passwordListener.Add(this.value);
        indicator.Show();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.image.SetAlpha(0f);
    }
}
