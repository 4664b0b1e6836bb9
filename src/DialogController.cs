/*
 * Owns the shared dialog panel and its show and hide animations. Initialize must run first. It
 * builds paused, reusable DOTween sequences for the container, the background tint, the shadow and
 * the optional bottom panel. ShowPanel and HidePanel then replay these sequences. Only one dialog
 * is visible at a time, because ShowPanel disables every registered dialog before the caller
 * enables its own.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DialogController : MonoBehaviour
{
	public RectTransform container;
  public RectTransform bottomPanel;
	public CanvasGroup canvasGroup;
	public CanvasGroup bottomPanelCanvasGroup;
  public Image dialogBgTint;
	public Image dialogShadow;

  [Space(10)]
  public CustomDialog customDialog;
  public GameHelpDialog gameHelpDialog;
  public RateUsDialog rateUsDialog;
  public MoreGamesDialog moreGamesDialog;
  public SettingsDialog settingsDialog;
  public ExitDialog exitDialog;

	private Tween showTween;
	private Tween hideTween;
  private Tween showBottomPanelTween;
  private Tween hideBottomPanelTween;
	private Tween showBgTween;
	private Tween hideBgTween;
  private Tween showShadowTween;
  private Tween hideShadowTween;
	private bool isBottomPanelShowed;

  /// <summary>
  /// Every tween is built with SetAutoKill(false) and Pause, so it survives completion and can be
  /// replayed with Restart.
  /// </summary>
  public void Initialize()
  {
		float tweenTime = 0.4f;

		Vector2 fromContainerPos = new Vector2(0f, 150f);
		Vector2 fromBottomPanelPos = new Vector2(0f, -100f);

    // The From() tweens animate from the given values to the container's layout state: alpha 0, an
    // offset of (0, 150) and scale 0.
    showTween = DOTween.Sequence()
			.Join(canvasGroup.DOFade(0f, tweenTime).From().SetEase(Ease.InSine))
			.Join(container.DOAnchorPos(fromContainerPos, tweenTime).From().SetEase(Ease.OutBack))
			.Join(container.DOScaleX(0f, tweenTime).From().SetEase(Ease.OutQuad))
			.Join(container.DOScaleY(0f, tweenTime).From().SetEase(Ease.InOutQuad))
			.SetAutoKill(false).Pause();

    // Hiding runs the same values in the other direction. On completion it deactivates the whole
    // panel.
    hideTween = DOTween.Sequence()
			.Join(canvasGroup.DOFade(0f, tweenTime).SetEase(Ease.OutSine))
			.Join(container.DOAnchorPos(fromContainerPos, tweenTime).SetEase(Ease.InQuad))
      .Join(container.DOScaleX(0f, tweenTime).SetEase(Ease.InOutQuad))
			.Join(container.DOScaleY(0f, tweenTime).SetEase(Ease.OutQuad))
			.SetAutoKill(false).Pause().OnComplete(() => { gameObject.SetActive(false); });


    // The slide and the fade start after a 0.2 s interval (0.4 × 0.5). The fade takes 0.2 s and
    // the move 0.4 s, so the sequence ends at 0.6 s.
    showBottomPanelTween = DOTween.Sequence()
			.AppendInterval(tweenTime * 0.5f)
			.Append(bottomPanel.DOLocalMove(fromBottomPanelPos, tweenTime).From().SetEase(Ease.OutSine))
			.Join(bottomPanelCanvasGroup.DOFade(0f, tweenTime / 2f).From().SetEase(Ease.InSine))
			.SetAutoKill(false).Pause();

		hideBottomPanelTween = DOTween.Sequence()
			.Join(bottomPanel.DOLocalMove(fromBottomPanelPos, tweenTime).SetEase(Ease.OutSine))
			.Join(bottomPanelCanvasGroup.DOFade(0f, tweenTime).SetEase(Ease.OutSine))
			.SetAutoKill(false).Pause();


    showBgTween = dialogBgTint.DOFade(0f, tweenTime).From()
			.SetEase(Ease.OutSine).SetAutoKill(false).Pause();

		hideBgTween = dialogBgTint.DOFade(0f, tweenTime)
      .SetEase(Ease.OutSine).SetAutoKill(false).Pause();


    showShadowTween = DOTween.Sequence()
			.Join(dialogShadow.transform.DOLocalMove(new Vector3(0f, -1000f), tweenTime).From().SetEase(Ease.OutSine))
			.Join(dialogShadow.DOFade(0f, tweenTime).From().SetEase(Ease.InSine))
			.SetAutoKill(false).Pause();

		// The shadow enters from y = -1000 but leaves toward y = -1500.
		hideShadowTween = DOTween.Sequence()
			.Join(dialogShadow.transform.DOLocalMove(new Vector3(0f, -1500f), tweenTime).SetEase(Ease.OutSine))
			.Join(dialogShadow.DOFade(0f, tweenTime).SetEase(Ease.OutSine))
			.SetAutoKill(false).Pause();
  }

	public void ShowPanel(bool showBottomPanel = false)
	{
    // Completing a playing hide tween fires its OnComplete, which deactivates the panel. The
    // activation below then turns it back on.
    ResetTweens();

    if(showTween.IsPlaying() || hideTween.IsPlaying())
		{
      return;
    }
		else
		{
			Reset();
			gameObject.SetActive(true);
			showTween.Restart();
      showBgTween.Restart();
      showShadowTween.Restart();

			// isBottomPanelShowed keeps the slide-in from replaying while the bottom panel is
			// already up across consecutive shows.
			if (showBottomPanel)
			{
				bottomPanel.gameObject.SetActive(true);

				if (!isBottomPanelShowed)
				{
					isBottomPanelShowed = true;
          showBottomPanelTween.Restart();
				}
			}
			else
			{
				bottomPanel.gameObject.SetActive(false);
			}
		}
	}

	public void HidePanel()
	{
		ResetTweens();

    if (showTween.IsPlaying() || hideTween.IsPlaying())
		{
			return;
		}
		else
		{
			hideTween.Restart();
			hideBgTween.Restart();
			hideShadowTween.Restart();

			// The bottom panel is animated out only if it was shown. The flag is cleared so that
			// the next show slides it in again.
			if (isBottomPanelShowed)
			{
				isBottomPanelShowed = false;
        hideBottomPanelTween.Restart();
			}
		}
	}

  /// <summary>
  /// Jumps each running tween to its end state, so a new show or hide starts from settled values.
  /// </summary>
  private void ResetTweens()
  {
		if (showTween.IsPlaying())
		{
			showTween.Complete();
		}

		if (hideTween.IsPlaying())
		{
			hideTween.Complete();
		}

		if (showBgTween.IsPlaying())
		{
			showBgTween.Complete();
		}

		if (hideBgTween.IsPlaying())
		{
			hideBgTween.Complete();
		}

		if (showShadowTween.IsPlaying())
		{
			showShadowTween.Complete();
		}

		if (hideShadowTween.IsPlaying())
		{
			hideShadowTween.Complete();
		}

		if (showBottomPanelTween.IsPlaying())
		{
			showBottomPanelTween.Complete();
		}

		if (hideBottomPanelTween.IsPlaying())
		{
			hideBottomPanelTween.Complete();
		}
  }

  /// <summary>
  /// Disables each registered dialog that is active. A new dialog type needs a field and a check
  /// here.
  /// </summary>
  private void Reset()
  {
    if (customDialog.IsEnabled())
    {
      customDialog.Disable();
    }
    
		if (gameHelpDialog.IsEnabled())
		{
			gameHelpDialog.Disable();
		}

    if (rateUsDialog.IsEnabled())
    {
      rateUsDialog.Disable();
    }

    if (moreGamesDialog.IsEnabled())
    {
      moreGamesDialog.Disable();
    }

    if (settingsDialog.IsEnabled())
    {
      settingsDialog.Disable();
    }

    if (exitDialog.IsEnabled())
    {
      exitDialog.Disable();
    }
  }

  public bool IsActive()
  {
    return gameObject.activeSelf;
  }
}
