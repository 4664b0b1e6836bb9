/*
 * Moves a UI element with the pointer through EventSystem drag callbacks, optionally clamped to
 * bounds. OnInitializePotentialDrag records the grab offset, and OnBeginDrag turns touchable off.
 * OnDrag repositions the element in parent space. OnEndDrag raycasts at the element's own position
 * to find an IDropObjectHandler, then restores touchable. When dragOffset is set, LateUpdate eases
 * the grab point toward that fixed offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Norvaren;
using System.Collections.Generic;

[RequireComponent(typeof(Touchable))]
public class DragObject : DragBase, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool useDragThreshold;
    public Norvaren.Bounds bounds;
    public Vector2 dragOffset;
    /// <summary>
    /// Holds the value of touchable when the drag began. It is restored on end or break.
    /// </summary>
    protected bool backupTouchable;

    private Vector2 offset;
    private Vector2 internalOffset;
    /// <summary>
    /// Progress from 0 to 1 of the ease from the pressed point to -dragOffset. A value of 1 means
    /// no easing is pending.
    /// </summary>
    private float dragOffsetPercent = 1;
    private Vector2 lastDragTouchPos;

    [Space(5)]
    public UnityEvent onBeginDragEvent = new UnityEvent();
    public UnityEvent onDragEvent = new UnityEvent();
    public UnityEvent onEndDragEvent = new UnityEvent();

    private PointerEventData lastEventData;


    public bool UseDragThreshold
    {
        get { return useDragThreshold; }
        set { useDragThreshold = value; }
    }

    /// <summary>
    /// Ends a drag without a drop check and without raising onEndDragEvent.
    /// </summary>
    public override void BreakDragging()
    {
        dragging = false;
        if (!touchable && backupTouchable)
        {
            touchable = backupTouchable;
        }
    }

    public void SetBackupTouchable(bool value)
    {
        backupTouchable = value;
    }

    protected Vector2 GetTargetPosition(PointerEventData eventData)
    {
        Vector2 pointerPos;
        // If the conversion fails, Vector2.zero is still used as the target.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
            transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out pointerPos))
        {
            return pointerPos;
        }

        return Vector2.zero;
    }

    protected void SetDraggedPosition(Vector2 targetPos)
    {
        // Subtracting the grab offset keeps the pressed point under the pointer instead of
        // snapping the pivot to it.
        targetPos -= offset;
        
        if (bounds)
        {
            targetPos = bounds.ClampPos(targetPos, false);
        }

        pos = targetPos;
    }

    public void ForceUpdateOffset()
    {
        UpdateOffset(lastEventData);
    }

    private void UpdateOffset(PointerEventData eventData)
    {
        // The pointer in the element's local space, rotated by its z angle so it can be subtracted
        // from parent-space positions.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out internalOffset);
        Quaternion quaternion = Quaternion.AngleAxis(transform.localRotation.eulerAngles.z, Vector3.forward);
        internalOffset = quaternion * internalOffset;

        // A zero dragOffset keeps the pressed point fixed. Otherwise a percent of 0 starts the
        // LateUpdate ease.
        if (dragOffset == Vector2.zero)
        {
            dragOffsetPercent = 1;
            offset = internalOffset;
        }
        else
        {
            dragOffsetPercent = 0;
            offset = Vector2.zero;
        }
    }

    /// <summary>
    /// Reused by each drop check.
    /// </summary>
    List<RaycastResult> raycastResults = new List<RaycastResult>(10);

    private void CheckForDropObjectAction(PointerEventData eventData)
    {
        lastEventData = eventData;
        Vector2 pointerPos = eventData.position;
        // The raycast uses the element's projected world position rather than the pointer. The
        // pointer position is put back afterwards.
        eventData.position = RectTransformUtility.WorldToScreenPoint(eventData.enterEventCamera, worldPos);

        EventSystem.current.RaycastAll(eventData, raycastResults);
        if (raycastResults.Count > 0)
        {
            // Only the first hit is considered. If it has no IDropObjectHandler, nothing happens.
            RaycastResult result = raycastResults[0];
            IDropObjectHandler dropHandler = result.gameObject.GetComponent<IDropObjectHandler>();
            if (dropHandler != null)
            {
                dropHandler.OnDropObject(eventData);
            }
        }
        eventData.position = pointerPos;
    }

    public virtual void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // Ignored while a drag is active, so the grab offset is not reset mid-drag.
        if (dragging) return;

        lastEventData = eventData;
        // With false, the drag begins on the first movement.
        eventData.useDragThreshold = useDragThreshold;
        UpdateOffset(eventData);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (dragging) return;

        lastEventData = eventData;
        backupTouchable = touchable;
        if (touchable)
        {
            touchable = false;
        }

        dragging = true;
        onBeginDragEvent.Invoke();
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!dragging) return;

        lastEventData = eventData;
        Vector2 targetPos = GetTargetPosition(eventData);
        SetDraggedPosition(targetPos);
        lastDragTouchPos = targetPos;

        onDragEvent.Invoke();
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging) return;

        lastEventData = eventData;
        // The drop check runs before onEndDragEvent and before dragging is cleared.
        CheckForDropObjectAction(eventData);

        onEndDragEvent.Invoke();

        dragging = false;

        if (!touchable && backupTouchable)
        {
            touchable = backupTouchable;
        }
    }

    internal void LateUpdate()
    {
        if (dragging && dragOffsetPercent < 1)
        {
            // At 5 per second the ease lasts 0.2 s. At 60 fps each frame adds about 0.083.
            dragOffsetPercent += Time.deltaTime * 5;
            if (dragOffsetPercent > 1)   dragOffsetPercent = 1;
            float p = Interpolation.sine.Apply(dragOffsetPercent);

            // At p = 0 the offset is the pressed point. At p = 1 it is -dragOffset, so the pivot
            // sits at pointer + dragOffset.
            offset = internalOffset * (1 - p) - dragOffset * p;
            // Reapplies the last target so the element moves during the ease even without new drag
            // events.
            SetDraggedPosition(lastDragTouchPos);
        }
    }


}
