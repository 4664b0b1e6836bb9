/*
 * A tappable cell that switches between on and off with scale-and-fade animations and reports each
 * tap to a callback. Awake builds two reusable, paused sequences. On and Off first complete the
 * other sequence if it is playing, then restart their own and set touchable. IsTrue reports isOn.
 * A tap passes this cell to onAction, which must be assigned before any tap.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Cell031 : Element, ICheck, IPointerDownHandler {
    
    public int id;
    public UnityAction<Cell031> onAction;

    [Header("OnOff")]
    public bool isOn;
    Tween onTween;
    Tween offTween;

    void Awake () 
    {
        onTween = DOTween.Sequence()
            .Join(transform.DOScale(3f, 0.2f).SetEase(Ease.InSine).From())
            .Join(image.DOFade(1f, 0.3f).SetEase(Ease.InSine))
            .SetAutoKill(false).Pause();
        // ForceInit records the current scale as the end value and applies the From start scale of
        // 3, so the scale is reset to one before the off sequence is built.
        onTween.ForceInit();

        transform.localScale = Vector3.one;
        offTween = DOTween.Sequence()
            .Join(transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutSine))
            .Join(image.DOFade(0f, 0.3f).SetEase(Ease.OutSine))
            .Append(transform.DOScale(1f, 0f))
            .SetAutoKill(false).Pause();
        offTween.ForceInit();
    }

	public void On ()
	{
		isOn = true;

		// The opposite sequence is completed first so both sequences do not drive scale and alpha
		// at the same time.
		if(offTween.IsPlaying())
		{
			offTween.Complete();
		}
		onTween.Restart();

		touchable = false;
	}

	public void Off ()
	{
		isOn = false;

		if(onTween.IsPlaying())
		{
			onTween.Complete();
		}
		offTween.Restart();

		touchable = true;
	}

	public bool IsTrue ()
	{
		return isOn;
	}

	public void OnAction ()
	{
		onAction(this);
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		OnAction();
	}
}
