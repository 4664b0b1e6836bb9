/*
 * Enlarges a button image in step with a value and eases it back to normal size over a given
 * duration; pointer down and up forward to onPress and onCancel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Button011 : Element, IPointerDownHandler, IPointerUpHandler
{

	public RectTransform buttonImage;
	
	public CallbackAction onPress;
	public CallbackAction onCancel;
	
	public void SetValue(float value)
	{
		// A value of 0.2 gives scale 1.2 on x and y, while z stays 1.
		Vector3 scale = new Vector3(1f + value, 1f + value, 1f);
		buttonImage.localScale = scale;
	}
	
	public void Action(float duration)
	{
		buttonImage.DOScale(1f, duration).SetEase(Ease.OutSine);
    }

	public void OnPointerDown(PointerEventData eventData)
	{
		onPress.Invoke();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		onCancel.Invoke();
	}

}
