/*
 * A tappable item that sways constantly and steps an integer value between 0 and maxValue, turning
 * back at each end. Each step moves it to deltaY below its start per unit of value, blocks touch
 * during the move and fires onAction.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Item008: Element, IPointerDownHandler {

	public int weight;

	[Space]
	public int value;
	public int trueValue;
	public int maxValue;

	public float deltaY;
	public float deltaDuration;

	public CallbackAction onAction;

	private float startPosY;

	private void Awake()
	{
		startPosY = posY;

		// Weight 16 gives rate 0.5, so the item swings from +1.5 to -1.5 degrees over 1.8 s each
		// way.
		float rate = weight / 32f;
		float duration = 0.8f + rate * 2;
		float angle = 1f + rate;

		rotation = angle;
		rect.DOLocalRotate(new Vector3(0f, 0f, -angle), duration, RotateMode.Fast).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
	}

	private void PlayTween()
	{
		float posY = startPosY - value * deltaY;
		touchable = false;
		rect.DOLocalMoveY(posY, deltaDuration, false).SetEase(Ease.InOutSine).OnComplete(delegate () {
			touchable = true;
		});
	}

	private bool direction;

	private void Next()
	{
		// At either end the direction flips, and in between the last direction is kept. From 0
		// with maxValue 2 the values run 1, 2, 1, 0, 1.
		if (value == maxValue)
		{
			direction = false;
		}
		else if (value == 0)
		{
			direction = true;
		}

		if (direction)
		{
			value++;
		}
		else
		{
			value--;
		}
	
		PlayTween();

		onAction.Invoke();
	}

	public void OnPointerDown (PointerEventData eventData) {
		Next();
	}
}
