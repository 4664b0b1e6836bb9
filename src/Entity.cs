using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// Entity base class, contains Touchable logic 
/// </summary>
[RequireComponent(typeof(Image))]
public class Entity : Touchable, IPointerDownHandler, IPointerClickHandler
{
    /// <summary>
    /// Ignore option for event system events 
    /// </summary>
    [SerializeField, FormerlySerializedAs("ignoreEvents"), Space(5)]
    private bool ignoreTouchEvents;
    

    /// <summary>
    /// Is that entity work on click 
    /// </summary>
    [Tooltip("Action on click instead on touch")]
    public bool onClick;

    /// <summary>
    /// Unity event on entity touched or clicked
    /// </summary>
    public UnityEvent onTouch  = new UnityEvent();

    #region Controlling methods
    /// <summary>
    /// Enable entity touch events 
    /// </summary>
    public void EnableTouchEvents()
    {
        ignoreTouchEvents = false;
    }

    /// <summary>
    /// Disable entity touch events 
    /// </summary>
    public void DisableTouchEvents()
    {
        // Blocks both handlers until EnableTouchEvents; the serialized flag can also start true.
        ignoreTouchEvents = true;
    }

    #endregion
    #region Unity Event system handlers

    /// <summary>
    /// Event system on pointer down event 
    /// </summary>
    /// <param name="eventData">Unity EventData</param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Runs on press only when onClick is off, so each tap invokes onTouch once.
        if (!ignoreTouchEvents && !onClick)
            onTouch.Invoke();
    }

    /// <summary>
    /// Event system on pointer click event 
    /// </summary>
    /// <param name="eventData">Unity EventData</param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Runs after press and release on this entity, only when onClick is on.
        if (!ignoreTouchEvents && onClick)
            onTouch.Invoke();
    }
    #endregion
}
