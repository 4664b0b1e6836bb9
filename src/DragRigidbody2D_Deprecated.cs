/*
 * Drags a Rigidbody2D through an invisible handle. Awake builds a child GameObject with a
 * transparent Image, a DragObject, a kinematic Rigidbody2D and a SpringJoint2D. When a drag
 * begins, the joint is connected to this body and the handle moves out to the parent, so dragging
 * the handle pulls the body along on the spring. On end or break, the joint is released and the
 * handle returns under this object at zero offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragRigidbody2D_Deprecated : DragBase
{
    private new Rigidbody2D rigidbody;
    private GameObject handleObject;
    private Element handleElement;
    [HideInInspector]
    public DragObject handle;

    private SpringJoint2D springJoint;
   
    private void Awake()
    {
        InitRigidBody();
        createDragObject();
    }

    public override void BreakDragging()
    {
        onHandleEndDrag();
    }

    public void InitRigidBody()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }

	private void createDragObject()
	{
		handleObject = new GameObject(name + "_dragger", typeof(RectTransform));
		handleObject.transform.SetParent(transform, false);
		handleObject.transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
		
		handleElement = handleObject.AddComponent<Element>();
		// The handle matches this element's size, so it covers the same area.
		handleElement.rect.sizeDelta = rect.sizeDelta;
		handleElement.rect.anchoredPosition = Vector2.zero;
		
		UnityEngine.UI.Image image = handleObject.AddComponent<UnityEngine.UI.Image>();
		// At alpha zero the handle is invisible but still has a graphic for the DragObject.
		image.SetAlpha(0);
		
		handle = handleObject.AddComponent<DragObject>();
		handle.useDragThreshold = false;
		handle.onBeginDragEvent.AddListener(onHandleBeginDrag);
		handle.onEndDragEvent.AddListener(onHandleEndDrag);
		
		Rigidbody2D rigidBody2D = handleObject.AddComponent<Rigidbody2D>();
		rigidBody2D.isKinematic = true;
		
		springJoint = handleObject.AddComponent<SpringJoint2D>();
		springJoint.anchor = Vector3.zero;
		// A damping ratio of 1 is critical damping, and distance 0 pulls the body right onto the
		// handle.
		springJoint.dampingRatio = 1;
		springJoint.frequency = 2;
		springJoint.distance = 0;
		springJoint.autoConfigureDistance = false;
		springJoint.connectedBody = rigidbody;
		handle.adapter = handle.gameObject.AddComponent<S2DAdapter>();
		handle.adapter.image = image;
		handle.adapter.graphic = image;

		// Joint nulling
		springJoint.connectedBody = null;
	}

    public void onHandleBeginDrag()
    {
        springJoint.connectedBody = rigidbody;
        // worldPositionStays keeps the handle in place while it changes parent. It is then moved
        // to this object's anchored position in the shared parent space.
        handleObject.transform.SetParent(transform.parent, true);

        // Recomputes the grab offset from the handle's latest pointer event now that its parent
        // has changed.
        handle.ForceUpdateOffset();
        handleElement.rect.anchoredPosition = rect.anchoredPosition;
    }

    public void onHandleEndDrag()
    {
        // Releases the body before the handle is reparented, so the body is not pulled as the
        // handle moves.
        springJoint.connectedBody = null;
        handleObject.transform.SetParent(transform, true);
        handleElement.rect.anchoredPosition = Vector2.zero;
    }




}
