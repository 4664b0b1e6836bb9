/*
 * Unlocking makes its item draggable and plays a sound. It also grows the lock image to double
 * size while fading it out over half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Lock033 : Element
{
    public Image image;
    public Item033 lockedItem;

    public AudioClip unlockSound;


    public void Unlock()
    {
        lockedItem.touchable = true;

        SFXManager.Inst.PlayCustomSound(unlockSound);

        DOTween.Sequence()
                .Join(
                    image.transform.DOScale(2, 0.5f).SetEase(Ease.OutSine)
                ).Join(
                    image.DOFade(0, 0.5f).SetEase(Ease.OutSine)
                );
    }
}
