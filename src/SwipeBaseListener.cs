/*
 * Reduces a drag to one swipe angle passed to OnSwipe. The swipe fires during the drag once the
 * pointer is more than threshold pixels from the press point, or otherwise at drag end. Either way
 * dragging is cleared, so the rest of that drag is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class SwipeBaseListener : DragBase, IBeginDragHandler, IDragHandler, IEndDragHandler , IDragBreakDragging
{

	[Tooltip("-1 for Ignore")]
	public int swipeThreshold = -1;

    bool isSwiped = false;

    public bool ignoreObjectRotate = false;
    int threshold = 30;

	public void Start()
	{
		// -1 keeps the default threshold of 30 pixels.
		if(swipeThreshold != -1)
		{
			threshold = swipeThreshold;
		}
	}

	public abstract void OnSwipe(float angle);
    
    public override void BreakDragging()
    {
        dragging = false;
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (dragging)
            return;

        dragging = true;
        isSwiped = false;

    }


    public void OnDrag(PointerEventData eventData)
    {
        if (!dragging || isSwiped)
            return;
        
        if (Vector2.Distance(eventData.pressPosition, eventData.position) > threshold)
        {
            SwipeAction(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging || isSwiped)
            return;

        SwipeAction(eventData);
    }

    private void SwipeAction(PointerEventData eventData)
    {

        float angle = ExtensionMethods.Get360AngleFromRelative(eventData.pressPosition, eventData.position);
        if (!ignoreObjectRotate)
        {
            // Adds the rotation from DragBase and wraps the result once into 0..360, e.g. 350 + 20
            // = 370 becomes 10.
            angle += rotation;
			if (angle < 0)
			{
				angle += 360;
			}
			else if (angle >= 360)
			{
				angle -= 360;
			}

		}
        // Clearing dragging makes later OnDrag and OnEndDrag calls for this drag return early.
        dragging = false;
        isSwiped = false;
		OnSwipe(angle);
    }

}
