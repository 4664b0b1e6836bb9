/*
 * Animates the menu's back button and forwards the back and settings clicks to managers. Awake
 * builds four paused reusable tweens from the button's current pose. A flag guards show and hide
 * so repeated calls do not replay them; the scale tweens have no guard.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Managers;

public class MenuPanel : MonoBehaviour
{
	public Image backButton;
	private bool isBackButtonShowed;
	private DG.Tweening.Tween showBackButtonTween;
	private DG.Tweening.Tween hideBackButtonTween;
	private DG.Tweening.Tween scaleUpBackButtonTween;
	private DG.Tweening.Tween scaleDownBackButtonTween;

	private void Awake()
	{
		float tweenTime = 0.4f;
		// Hidden position, 300 units below the resting one.
		Vector2 endValue = backButton.transform.localPosition - new Vector3(0f, 300f, 0f);
		Vector3 startValue = new Vector3(0.7f, 0.7f, 1f);
		// From() makes the show start transparent and lowered and end at the resting pose; the
		// hide plays toward those same values.
		showBackButtonTween = DOTween.Sequence().Join(backButton.DOFade(0f, tweenTime).SetEase(Ease.InSine).From())
			.Join(backButton.transform.DOLocalMove(endValue, tweenTime).SetEase(Ease.OutSine).From())
			.SetAutoKill(false)
			.Pause();
		hideBackButtonTween = DOTween.Sequence().Join(backButton.DOFade(0f, tweenTime).SetEase(Ease.OutSine))
			.Join(backButton.transform.DOLocalMove(endValue, tweenTime).SetEase(Ease.InSine))
			.SetAutoKill(false)
			.Pause();
		// Scale up grows from 0.7 to the current scale; scale down shrinks to 0.7.
		scaleUpBackButtonTween = DOTween.Sequence().Join(backButton.transform.DOScale(startValue, tweenTime).SetEase(Ease.InOutSine).From())
			.SetAutoKill(false)
			.Pause();
		scaleDownBackButtonTween = DOTween.Sequence().Join(backButton.transform.DOScale(startValue, tweenTime).SetEase(Ease.InOutSine))
			.SetAutoKill(false)
			.Pause();
	}

	public void ShowBackButton()
	{
		if (isBackButtonShowed)
		{
			return;
		}
		isBackButtonShowed = true;
		showBackButtonTween.Restart(true);
	}

	public void HideBackButton()
	{
		if (!isBackButtonShowed)
		{
			return;
		}
		isBackButtonShowed = false;
		hideBackButtonTween.Restart(true);
	}

	public void ScaleUpBackButton()
	{
		scaleUpBackButtonTween.Restart(true);
	}

	public void ScaleDownBackButton()
	{
		scaleDownBackButtonTween.Restart(true);
	}

	public void OnClickBackButton()
	{
        Singleton<Managers.SceneManager>.Inst.OnBackButtonPressed();
	}

	public void OnClickSettingsButton()
	{
		Singleton<DialogManager>.Inst.ShowSettingsDialog();
	}
}
