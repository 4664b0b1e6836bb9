/*
 * A tappable bell that, on pointer down, replays three paused tweens (a scale pulse, a swing back
 * toward zero rotation, and a stick swing) and its audio, then reports itself through onTouch.
 * Awake builds the tweens with SetAutoKill(false), so they must exist before PlayAction restarts
 * them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Bell012 : Element, IPointerDownHandler
{
    public string id;
    public Element stick;
    public UnityAction<Bell012> onTouch;

    Tween scaleTween;
    Tween bellTween;
    Tween stickTween;

    void Awake()
    {
        float duration = 0.2f;
        int loops = 4;

        // Each leg lasts duration*loops/2 = 0.4s and is yoyoed twice, so the 0.8s pulse matches
        // four 0.2s swings.
        scaleTween = rect.DOScale(1.05f, duration * loops / 2)
            .SetEase(Ease.InOutSine)
            .SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();

        bellTween = rect.DOLocalRotate(Vector3.zero, duration)
            .SetEase(Ease.InOutSine)
            .SetLoops(loops, LoopType.Yoyo).SetAutoKill(false).Pause();

        // Example: rotation 10 gives DeltaAngle -10, so angle is 20; the stick starts at -20 and
        // swings to +20.
        float angle = Mathf.DeltaAngle(rotation, 0) * -2;
        stick.rotation = -angle;

        stickTween = stick.rect.DOLocalRotate(new Vector3(0, 0, angle), duration)
            .SetEase(Ease.InOutSine)
            .SetLoops(loops, LoopType.Yoyo).SetAutoKill(false).Pause();
    }

    public void PlayAction()
    {
        scaleTween.Restart(true);
        bellTween.Restart(true);
        stickTween.Restart(true);
        audio.Play();
    }

    public void OnTouch()
    {
        PlayAction();
        onTouch(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnTouch();
    }


}
