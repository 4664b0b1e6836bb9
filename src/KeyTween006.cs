/*
 * Plays a key's fly-in. The key jumps to fromPosition, then rotates from fromRotation to 0 while
 * moving to its scene position with a vertical hop, and calls onComplete at the end.
 */
using UnityEngine;
using DG.Tweening;

public class KeyTween006 : Element
{
	public float duration;
	public float fromRotation;
	public Vector2 fromPosition;
	public float deltaY;

	public UnityEngine.Events.UnityEvent onComplete;
	
	public void PlayTween()
	{
		// The scene position is saved as the destination before the key is moved to its start
		// point.
		Vector2 localToPosition = pos;
		pos = fromPosition;
		
		DOTween.Sequence()
			.Append (
				rect.DOLocalRotate(new Vector3(0f, 0f, 0f), duration, RotateMode.FastBeyond360)
					.SetEase(Ease.InOutSine)
					.ChangeStartValue(new Vector3(0f, 0f, fromRotation), -1)
			)
			.Join (
				rect.DOLocalMoveY(localToPosition.y + deltaY, duration / 2, false).
					SetEase(Ease.OutQuad).
					SetLoops(2, LoopType.Yoyo)
			)
			.Join (
			    rect.DOLocalMoveX(localToPosition.x, duration, false)
				   .SetEase(Ease.InOutSine)
			).OnComplete(delegate () {
				onComplete.Invoke ();
			});
	}
}
