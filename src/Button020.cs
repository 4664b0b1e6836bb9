/*
 * Touch button: a pointer press calls onTouchCallback with this button, replays a press pulse and
 * plays its audio.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Button020 : Element, IPointerDownHandler
{
    public delegate void Button020CallbackAction(Button020 button);

    public Cell020[] cells;
    Tween pressTween;

    public Button020CallbackAction onTouchCallback;

    void Awake()
    {
        // Two yoyo loops shrink the button to 0.8 and back over 0.2 s. Auto-kill is off and the
        // tween is paused, so each press can Restart it.
        pressTween = rect.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.1f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        pressTween.ForceInit();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onTouchCallback(this);
        pressTween.Restart();
        audio.Play();
    }
}
