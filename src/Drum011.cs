/*
 * Spins all Arrow011 children together and fires onActionComplete after the spin duration. IsTrue
 * holds only if every arrow stops within its range, and it is true for an empty array.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Drum011: Element, ICheck
{

	public Arrow011[] arrows;
	public CallbackAction onActionComplete;

	private Tween callbackDelayTween;

	private void Awake()
	{
		// AutoKill is off, so the one sequence survives and Action can restart it each time.
		callbackDelayTween = DOTween.Sequence ()
			.AppendCallback (delegate () {
				onActionComplete.Invoke();
			}).SetAutoKill(false).Pause ();
	}

	public void Reset()
	{
		for (int i = 0; i < arrows.Length; i++)
		{
			var arrow = arrows[i];
			arrow.Reset();
		}
	}

	public void Action(float power, float duration)
	{
		for (int i = 0; i < arrows.Length; i++) {
			var arrow = arrows[i];
			arrow.Action(power, duration);
		}

		// The delay equals the arrows' tween duration, so the callback runs as they finish.
		callbackDelayTween.SetDelay(duration).Restart (true);
    }
	
	public bool IsTrue()
	{
		for (int i = 0; i < arrows.Length; i++)
		{
			var arrow = arrows[i];
			if (!arrow.IsTrue())
			{
				return false;
			}
		}
		return true;
	}
}
