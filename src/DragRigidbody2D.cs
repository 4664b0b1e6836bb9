/*
 * Pulls a Rigidbody2D toward the pointer with forces instead of setting its position.
 * OnInitializePotentialDrag records the grab point in rotated local space, and OnDrag only stores
 * the pointer in parent space. While dragging, FixedUpdate pushes the body by the gap between the
 * pointer and the grabbed point.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Rigidbody2D))]
public class DragRigidbody2D : DragBase, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    internal Rigidbody2D rigidbody;

    private Vector2 targetForce;
    private Vector2 pointerPos;
    private Vector2 internalOffset;

    public float forceMultiplier = 1;
    /// <summary>
    /// A per-axis cap, applied after forceMultiplier.
    /// </summary>
    public float maxForceLimit = 100;
    public bool ignoreRotating;


    [Space(5)]
    public UnityEvent onBeginDragEvent = new UnityEvent();
    public UnityEvent onEndDragEvent = new UnityEvent();


    internal virtual void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }

    public override void BreakDragging()
    {
        dragging = false;
    }

    public void SetKinematic(bool value)
    {
        // A kinematic body is not moved by the forces that FixedUpdate adds.
        rigidbody.isKinematic = value;
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out internalOffset);
        Quaternion quaternion = Quaternion.AngleAxis(transform.localRotation.eulerAngles.z, Vector3.forward);
        internalOffset = quaternion * internalOffset;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
        onBeginDragEvent.Invoke();
    }


    public void OnDrag(PointerEventData eventData)
    {
        // Only stores the pointer. Between drag events pointerPos keeps its last value and
        // FixedUpdate keeps pulling toward it.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out pointerPos);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
        onEndDragEvent.Invoke();
    }

    public void FixedUpdate()
    {
        if (dragging)
        {
            // Example: pointer (100, 0), anchoredPosition (20, 0) and grab point (10, 0) give (70,
            // 0). With forceMultiplier 2 this becomes (140, 0), which maxForceLimit 100 clamps to
            // (100, 0).
            targetForce = pointerPos - ((RectTransform)transform).anchoredPosition - internalOffset;
            targetForce *= forceMultiplier;

            targetForce.x = Mathf.Clamp(targetForce.x, -maxForceLimit, maxForceLimit);
            targetForce.y = Mathf.Clamp(targetForce.y, -maxForceLimit, maxForceLimit);

            if (ignoreRotating)
            {
                // Counter-rotates the force by the object's z angle.
                targetForce = Quaternion.AngleAxis(-transform.eulerAngles.z, Vector3.forward) * targetForce;
            }

            rigidbody.AddForce(targetForce);
        }
    }




}
