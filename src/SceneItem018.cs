/*
 * Tapping this item turns its touch off, brings it to the front, copies refItem's sprite and grows
 * to twice the sprite size while fading out. At the same time it shows refItem and enables its
 * touch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SceneItem018 : Element, IPointerDownHandler
{
    public Element refItem;

    void Pickup()
    {
        DisableTouch();
        transform.SetAsLastSibling();
        transform.localScale = Vector3.one;

        // Show scene item
        image.sprite = refItem.image.sprite;
        // The growth takes 1s; the fade starts at 0.8s and ends at 1.3s.
        rect.DOSizeDelta(image.sprite.rect.size * 2, 1.0f).SetEase(Ease.OutQuad);
        image.DOFade(0, 0.5f).SetEase(Ease.OutSine).SetDelay(0.8f);

        refItem.SetImageAlpha(1);
        refItem.EnableTouch();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Pickup();
        audio.Play();
    }


}
