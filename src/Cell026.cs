/*
 * Card cell for a matching game. A press squeezes the cell flat and back, switches the item's
 * alpha at the midpoint to show it, and then reports itself through OnAction. Hide runs the same
 * flip to make the item transparent and touchable again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell026 : Element , IPointerDownHandler {

    public int id;

    public UnityAction<Cell026> OnAction;

    [Space]
    public Element item;

    [HideInInspector]
    public bool isShowed;

    Tween showTween;
    Tween hideTween;
    void Awake()
    {
        float time = 0.25f;
        float scale = 0.1f;

        // Scale X drops to 0.1 and returns over 0.5 s. The alpha switches at 0.25 s, when the cell
        // is at its narrowest.
        showTween = DOTween.Sequence().Append(transform.DOScaleX(scale, time).SetEase(Ease.InSine).SetLoops(2, LoopType.Yoyo)).InsertCallback(time, () => {
            item.image.SetAlpha(1f);
        }).SetAutoKill(false).Pause();

        hideTween = DOTween.Sequence().Append(transform.DOScaleX(scale, time).SetEase(Ease.InSine).SetLoops(2, LoopType.Yoyo)).InsertCallback(time, () => {
            item.image.SetAlpha(0f);
        }).SetAutoKill(false).Pause();
    }

    public void Show(bool forced = false)
    {
        // A forced show only sets alpha, with no flip, and leaves isShowed and touchable
        // unchanged.
        if(forced)
        {
            item.image.SetAlpha(1f);
        }
        else
        {
            isShowed = true;
            touchable = false;
            showTween.Restart();
        }
    }

    public void Hide()
    {
        isShowed = false;
        touchable = true;
        hideTween.Restart();
    }

    public void Action()
    {
        Show();
        OnAction(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Action();
    }
}
