/*
 * Turns Unity EventSystem pointer events into button behaviour. A click invokes onClick through
 * the overridable OnClick. Press, release, exit and re-enter call the virtual activate and
 * deactivate hooks, gated by isPressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIButtonBase : MonoBehaviour
    , IPointerDownHandler
    , IPointerClickHandler
    , IPointerUpHandler
    , IPointerEnterHandler
    , IPointerExitHandler
{
    public UnityEvent onClick;
    /// <summary>
    /// Set on pointer down and cleared only on pointer up, so it stays true while the pointer is
    /// dragged outside.
    /// </summary>
    bool isPressed;

    public virtual void OnActivateEvents() { }
    public virtual void OnDeactivateEvents() { }
    public virtual void OnClick()
    {
        onClick.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        OnActivateEvents();
        // The sound plays on press, even if no click follows.
        SFXManager.Inst.PlayGUIClick();
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        if (isPressed)
        {
            isPressed = false;
            OnDeactivateEvents();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isPressed)
        {
            // isPressed is left set, so re-entering while still held calls OnActivateEvents again.
            OnDeactivateEvents();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isPressed)
        {
            OnActivateEvents();
        }
    }
}
