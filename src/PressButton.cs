/*
 * Tracks a held pointer. onDown fires on press and whenever the held pointer re-enters the
 * element; onUp fires on release and whenever the held pointer leaves. onPress runs every frame
 * while the pointer is both held and over the element.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PressButton : Touchable, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    bool pressed;
    bool over;

    [Space(5)]
    public EventTrigger.TriggerEvent onDown = new EventTrigger.TriggerEvent();
    [Space(5)]
    public EventTrigger.TriggerEvent onUp = new EventTrigger.TriggerEvent();
    [Space(5)]
    public EventTrigger.TriggerEvent onPress = new EventTrigger.TriggerEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        if (pressed == false)
        {
            pressed = true;
            // A press always starts over the element, so over is set here to let a later exit fire
            // onUp.
            over = true;
            onDown.Invoke(null);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pressed)
        {
            pressed = false;
            onUp.Invoke(null);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Enter and exit matter only while pressed. The over flag stops a repeated enter or exit
        // from firing the same event twice.
        if (pressed && !over)
        {
            over = true;
            onDown.Invoke(null);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (pressed && over)
        {
            over = false;
            onUp.Invoke(null);
        }
    }

    public void Update()
    {
        // GetPersistentEventCount counts only listeners set in the Inspector, so listeners added
        // only from code are never called here.
        if (pressed && over)
            if (onPress.GetPersistentEventCount() > 0)
                onPress.Invoke(null);
    }
}
