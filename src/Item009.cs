/*
 * A draggable piece owned by a Cell009 that forwards drops on itself to its cell. A drag that ends
 * with no tween playing snaps it back to its cell position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Item009: DragObject, IDropObjectHandler {

	public Cell009 cell;
     
	private void Awake()
	{
		onBeginDragEvent.AddListener (delegate () {
			transform.SetAsLastSibling ();
        });
		onEndDragEvent.AddListener(delegate () {
			// If a tween is already playing on this transform, such as the move started by
			// Cell009.Push, no revert is started.
			if (DOTween.TweensByTarget(transform, true) == null || DOTween.TweensByTarget(transform, true).Count == 0)
			{
				Revert ();
			}
		});
	}

	public void Revert()
	{
		transform.DOLocalMove (cell.itemPos, 0.3f).SetEase (Ease.OutSine);
    }

	public void OnDropObject(PointerEventData eventData)
	{
		cell.OnDropObject (eventData);
	}
}
