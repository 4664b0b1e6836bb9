/*
 * Drop-down pause menu for the game scene. Initialize builds paused slide tweens and hides the
 * menu. Visibility is controlled through the CanvasGroup rather than by deactivating the object.
 * isShowed changes only when a slide finishes, so IsAction is what guards against toggling
 * mid-animation. coverTrigger catches raycasts during a slide and is released when it ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GamePauseMenu : MonoBehaviour
{
  public CanvasGroup canvasGroup;
  [Tooltip("For Tween")]
  public RectTransform container;
  public Image closeTrigger;
  public DOTweenAnimation closeTriggerTween;
  public Image coverTrigger;
	public AudioSettingsPanel audioSettingsPanel; 

  private bool isShowed;
  public bool IsShowed
  {
    get
    {
      return isShowed;
    }
  }

  public bool IsAction
  {
    get
    {
      return showTween.IsPlaying() || hideTween.IsPlaying();
    }
  }

  private Tween showTween;
  private Tween hideTween;

  public void Initialize()
  {
    // Both tweens use the container's x as it is when Initialize runs. The container slides from y
    // = 700 with an OutBack overshoot, and the hide slides back there.
    showTween = container.DOAnchorPos(new Vector2(container.anchoredPosition.x,700), 0.4f)
      .From().SetEase(Ease.OutBack).SetAutoKill(false).Pause().OnComplete(OnShowed);

    hideTween = container.DOAnchorPos(new Vector2(container.anchoredPosition.x,700), 0.4f)
      .SetEase(Ease.InQuad).SetAutoKill(false).Pause().OnComplete(OnHided);

    Disable();
  }

  private void Toggle()
  {
    // A click during a running slide is ignored. Otherwise the menu moves to the opposite state.
    if (!IsAction)
    {
      if (isShowed)
      {
        Hide();
      }
      else
      {
        Show();
      }
    }
  }

  private void Enable()
  {
    canvasGroup.alpha = 1f;
    canvasGroup.blocksRaycasts = true;
  }

  private void Disable()
  {
    // alpha 0 alone would still let the menu catch clicks, so raycasts are turned off too.
    canvasGroup.alpha = 0f;
    canvasGroup.blocksRaycasts = false;
  }

  private void Show()
  {
    Enable();

    closeTrigger.raycastTarget = true;
    closeTriggerTween.DORestart();
    coverTrigger.raycastTarget = true;

    audioSettingsPanel.Refresh();
    showTween.Restart();
  }

  private void Hide()
  {
    closeTrigger.raycastTarget = false;
    // closeTrigger stops catching clicks right away, and its animation plays in reverse.
    closeTriggerTween.DOPlayBackwards();
    coverTrigger.raycastTarget = true;

    hideTween.Restart();
  }

  public void OnShowed()
  {
    isShowed = true;

    coverTrigger.raycastTarget = false;
  }

  public void OnHided()
  {
    isShowed = false;

    // Hidden and non-blocking only once the slide-out has finished.
    Disable();

    coverTrigger.raycastTarget = false;
  }

  public void CheckForHide()
  {
    // Used to close the menu from outside without interrupting a slide.
    if (IsShowed && !IsAction)
    {
      Hide();
    }
  }

  public void OnClickMenuButton()
  {
    Toggle();
  }

  public void OnClickContinueButton()
  {
    Hide();
  }

  public void OnClickRestartButton()
  {
    // The level restart is requested at once, without waiting for the slide-out to finish.
    Hide();

    LevelManager.Inst.RestartLevel();
  }

  public void OnClickSkipButton()
  {
    AnalyticsManager.Inst.LogEvent("Clk_GameScene_Skip", "src", "GameScene_Menu");

    Hide();

    LevelManager.Inst.SkipLevel();
  }

  public void OnClickExitButton()
  {
    Hide();

    LevelManager.Inst.CloseGameScene(false);
  }

	public void OnClickRateUsButton()
  {
    DialogManager.Inst.ShowRateUsDialog("Scene_Game_MenuPause");
  }
}
