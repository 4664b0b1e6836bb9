/*
 * Joystick handle visuals: Move plays one of four tilt-and-squash pulses, indexed by the same 0–3
 * direction that Puzzle024.Move receives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class JoystickController024 : Element {

    public RectTransform handle;
    Tween[] moveTweens;

    void Awake()
    {
        moveTweens = new Tween[4];

        float rotationTime = 0.1f;

        // Each pulse rotates and scales the handle together over 0.1 s and yoyos back to rest,
        // kept paused for replay. Indexes 0 and 2 tilt 10° and -10°; 1 and 3 tilt -30° and 30°.
        moveTweens[0] = DOTween.Sequence()
            .Join(handle.DOLocalRotate(new Vector3(0, 0, 10), rotationTime).SetEase(Ease.InOutSine))
            .Join(handle.DOScale(new Vector3(0.95f, 1.2f, 1f), rotationTime).SetEase(Ease.InOutSine))
            .SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();

        moveTweens[2] = DOTween.Sequence()
            .Join(handle.DOLocalRotate(new Vector3(0, 0, -10), rotationTime).SetEase(Ease.InOutSine))
            .Join(handle.DOScale(new Vector3(1.05f, 0.8f, 1f), rotationTime).SetEase(Ease.InOutSine))
            .SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();

        moveTweens[1] = DOTween.Sequence()
            .Join(handle.DOLocalRotate(new Vector3(0, 0, -30), rotationTime).SetEase(Ease.InOutSine))
            .Join(handle.DOScale(new Vector3(1.05f, 1.05f, 1f), rotationTime).SetEase(Ease.InOutSine))
            .SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();

        moveTweens[3] = DOTween.Sequence()
            .Join(handle.DOLocalRotate(new Vector3(0, 0, 30), rotationTime).SetEase(Ease.InOutSine))
            .Join(handle.DOScale(new Vector3(0.95f, 0.9f, 1f), rotationTime).SetEase(Ease.InOutSine))
            .SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();

    }

    public void Move(int direction)
    {
        // Any pulse still running is jumped to its end, which for a two-loop yoyo is the rest
        // pose, so the new pulse starts from rest.
        for (int i = 0; i < moveTweens.Length; ++i)
        {
            if (moveTweens[i].IsPlaying())
            {
                moveTweens[i].Complete();
            }
        }
        moveTweens[direction].Restart();
        
    }
}
