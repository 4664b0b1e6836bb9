/*
 * Slides its transform in and out vertically. Awake must run before Show or Hide, because it
 * creates both tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameBottomPanel : MonoBehaviour
{
  private Tween showTween;
  private Tween hideTween;

  void Awake()
  {
    float tweenTime = 0.3f;
    Vector2 fromPos = new Vector2(0f, -600f);

    // The panel moves from local (0, -600) to its current position. Hide moves it back there, both
    // over 0.3 s.
    showTween = transform.DOLocalMove(fromPos, tweenTime).From().SetEase(Ease.OutQuad)
      .SetAutoKill(false).Pause();

    hideTween = transform.DOLocalMove(fromPos, tweenTime).SetEase(Ease.OutQuad)
      .SetAutoKill(false).Pause();
  }

  public void Show()
  {
    showTween.Restart();
  }

  public void Hide()
  {
    hideTween.Restart();
  }
}
