/*
 * Fades a full-screen canvas group with two reusable paused tweens, using blocksRaycasts both to
 * block touch and as the shown flag. Show queues a callback, sets the background opacity,
 * completes any running hide and restarts the fade-in. Hide pauses a running show and restarts the
 * fade-out. At the end of the fade-out the queued callbacks run once and touch blocking stops.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
	public CanvasGroup canvasGroup;
	public Image bgImage;
	public float bgTransparentAlpha;

	private CallbackAction onShowedAction;
	private CallbackAction onHidedAction;

	private DG.Tweening.Tween showTween;
	private DG.Tweening.Tween hideTween;

	public bool Touchable { get { return canvasGroup.blocksRaycasts; } set { canvasGroup.blocksRaycasts = value; } }

	public bool IsActive
	{
		get
		{
			return Touchable;
		}
	}

	public void Awake()
	{
		// No auto-kill, so Restart can replay the tweens. ForceInit records start values here: the
		// show starts from the alpha at Awake, and the hide starts from 1 because alpha is set to
		// 1 before it.
		showTween = canvasGroup.DOFade(1f, 0.4f).SetEase(Ease.InSine).OnComplete(OnShowed).SetAutoKill(false).Pause();
		hideTween = canvasGroup.DOFade(0f, 0.4f).SetEase(Ease.InSine).OnComplete(OnHided).SetAutoKill(false).Pause();
		showTween.ForceInit();
		canvasGroup.alpha = 1f;
		hideTween.ForceInit();
		canvasGroup.alpha = 0f;
	}

	[ContextMenu("Show")]
	public void ShowFromEditor()
	{
		Show(false);
	}

	[ContextMenu("Hide")]
	public void HideFromEditor()
	{
		Hide(false);
	}

	public void Show(bool isTransparentBg)
	{
		Show(null, isTransparentBg);
	}

	public void Show(CallbackAction onShowedAction = null, bool isTransparentBg = false)
	{
		if (onShowedAction != null)
		{
			this.onShowedAction += onShowedAction;
		}
		SetBgAlpha(!isTransparentBg ? 1f : bgTransparentAlpha);
		if (hideTween.IsPlaying())
		{
			hideTween.Complete();
		}
		// When the panel is already shown, the callback stays queued until the next fade-in
		// completes.
		if (IsActive)
		{
			Log.error("[LoadingPanel] is already showed");
			return;
		}
		Touchable = true;
		showTween.Restart(true);
	}

	public void Hide(bool isForced)
	{
		Hide(null, isForced);
	}

	/// <summary>
	/// isForced defaults to true here, so the fade-out replays even when the panel is not shown.
	/// </summary>
	public void Hide(CallbackAction onHidedAction = null, bool isForced = true)
	{
		if (onHidedAction != null)
		{
			this.onHidedAction += onHidedAction;
		}
		if (showTween.IsPlaying())
		{
			showTween.Pause();
		}
		if (!IsActive && !isForced)
		{
			return;
		}
		this.hideTween.Restart(true);
	}

	public void Splash(CallbackAction onHidedAction = null)
	{
		SetBgAlpha(1f);
		Hide(onHidedAction);
	}

	public void OnShowed()
	{
		// Cleared after running, so each queued callback fires once.
		if (onShowedAction != null)
		{
			onShowedAction();
			onShowedAction = null;
		}
	}

	public void OnHided()
	{
		if (onHidedAction != null)
		{
			onHidedAction();
			onHidedAction = null;
		}
		Touchable = false;
	}

    private void SetBgAlpha(float alpha)
	{
		bgImage.SetAlpha(alpha);
	}
}
