/*
 * Forwards each pointer press to the linked item's Action method.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Button043 : Element, IPointerDownHandler
{
    public Item043 item;
    public Image image;

    public void OnPointerDown(PointerEventData eventData)
    {
        item.Action();
    }
}
