/*
 * Turns the object about its z axis to follow the pointer's angle around its position during a
 * drag. Free mode keeps the angle offset taken when the pointer went down, so the object turns by
 * as much as the pointer does. Clamped mode adds up the pointer's steps in currentRotationAngle
 * and clamps that total to rotateBounds. Every drag event then invokes onDragEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateDragObject : DragObject {
    public bool clampRotation;
    [Tooltip("from min to max")]
    public Vector2 rotateBounds;

    float currentRotationAngle;
    float dragRotationAngle;
    float beginDragRotation;

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if (dragging) return;

        base.OnInitializePotentialDrag(eventData);

        Vector3 dir;
        // Projects the screen point onto the parent's plane in world space; if the point misses,
        // no start angle is recorded.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle((RectTransform)transform.parent, eventData.position, eventData.pressEventCamera, out dir))
        {
            dir -= transform.position;
            float localAngle = transform.localRotation.eulerAngles.z;
            // With forward as Z and dir as up, the z euler angle is the pointer's angle around the
            // object, 0 when dir points along world up, in the range 0..360.
            beginDragRotation = Quaternion.LookRotation(Vector3.forward, dir).eulerAngles.z;

            if (!clampRotation)
                beginDragRotation -= localAngle;
            else
            {
                // Zero counts as not yet set, so the first press takes the object's current local
                // angle, in 0..360.
                if (currentRotationAngle == 0)
                    currentRotationAngle = localAngle;

                dragRotationAngle = beginDragRotation;
            }
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (dragging) return;
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (!dragging) return;

        Vector3 dir;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle((RectTransform)transform.parent, eventData.position, eventData.pressEventCamera, out dir))
        {
            dir -= transform.position;
            Quaternion dragRotation = Quaternion.LookRotation(Vector3.forward, dir);
            Vector3 euler = dragRotation.eulerAngles;
            if (!clampRotation)
                euler.z -= beginDragRotation;
            else
            {
                // Each step is the shortest signed change since the last event, so moving from 350
                // to 10 adds 20, not -340.
                float addAngle = Mathf.DeltaAngle(dragRotationAngle, euler.z);
                dragRotationAngle += addAngle;

                currentRotationAngle += addAngle;
                // The running total itself is clamped, not just the output, so dragging back from
                // a bound moves the object immediately.
                currentRotationAngle = Mathf.Clamp(currentRotationAngle, rotateBounds.x, rotateBounds.y);
                euler.z = currentRotationAngle;
            }
            dragRotation.eulerAngles = euler;

            transform.localRotation = dragRotation;
        }
        onDragEvent.Invoke();
    }
}
