/*
 * A spin-in flash that starts hidden at zero scale. Each Show restarts one reusable sequence that,
 * over half a second, rotates by -300 degrees, scales to full size, fades the image in for 0.3
 * seconds and then fades it out in the last 0.2 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Indicator038 : Element
{
    private Tween showTween;
    private void Awake()
    {
        this.transform.localScale = Vector3.zero;
        this.image.SetAlpha(0);

        // SetAutoKill(false) keeps the sequence alive, so Restart can replay it from the hidden
        // start on every press.
        showTween = DOTween.Sequence()
            .Join
            (
                this.transform.DOLocalRotate(new Vector3(0, 0, -300), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine)
            )
            .Join
            (
                this.transform.DOScale(1, 0.5f).SetEase(Ease.OutSine)
            )
            .Join
            (
                this.image.DOFade(1, 0.3f).SetEase(Ease.InSine)
            )
            .Join
            (
                this.image.DOFade(0, 0.2f).SetEase(Ease.InSine).SetDelay(.3f)
            ).SetAutoKill(false).Pause();

    }

    public void Show()
    {
        showTween.Restart();
    }
}
