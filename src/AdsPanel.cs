/*
 * Slides the bottom footer and a second footer between shown and hidden Y positions with DOTween.
 */
using DG.Tweening;
using UnityEngine;

public class AdsPanel : MonoBehaviour
{
    public RectTransform mainFooter;
    public RectTransform secondFooter;

    private Tween showSecondTween;
    private Tween hideSecondTween;

    private Tween showTween;
    private Tween hideTween;

    private readonly float footerShowPos = -300f;
    private readonly float footerHidePos = -400f;

    private readonly float secondFooterShowPos = 96.75f;
    private readonly float secondFooterHidePos = 62f;

    public void Initialize()
    {
        // Each tween is built once, paused and kept alive with SetAutoKill(false), so Restart can
        // replay it. Initialize must run before any Show or Hide call.
        showSecondTween = secondFooter.DOLocalMoveY(secondFooterShowPos, 0.3f)
                .SetEase(Ease.OutSine)
                .SetAutoKill(false)
                .Pause();

        hideSecondTween = secondFooter.DOLocalMoveY(secondFooterHidePos, 0.3f)
                .SetEase(Ease.OutSine)
                .SetAutoKill(false)
                .Pause();

        showTween = transform.DOLocalMoveY(footerShowPos, 0.3f)
                .SetEase(Ease.OutSine)
                .SetAutoKill(false)
                .Pause();

        hideTween = transform.DOLocalMoveY(footerHidePos, 0.3f)
                .SetEase(Ease.OutSine)
                .SetAutoKill(false)
                .Pause();

        // With banners disabled, the footer is moved straight to its hidden Y without animation.
        if (Config.DisableBannerAds)
        {
            ForceHideFooter();
        }
    }

    private void ForceHideFooter()
    {
        ((RectTransform)transform).anchoredPosition = new Vector2(0f, footerHidePos);
    }

    public void ShowSecondFooter()
    {
        showSecondTween.Restart(true);
    }

    public void HideSecondFooter()
    {
        hideSecondTween.Restart(true);
    }

    public void ShowFooter()
    {
        showTween.Restart(true);
    }

    public void HideFooter()
    {
        hideTween.Restart(true);
    }
}
