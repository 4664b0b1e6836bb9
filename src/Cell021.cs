/*
 * Animates a toggleable cell: a press reports it through OnAction, On plays a scale-in and fade-in
 * and locks touch, and Reset or hideImage play the fade-out. Both sequences are built once in
 * Awake and replayed, each completing the other if it is running.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using DG;

public class Cell021 : Element, ICheck, IPointerDownHandler
{
    public int id;
    public int direction;
    public int steps;
    public UnityEngine.Events.UnityAction<Cell021> OnAction;

    private int nextId = -1;
    private bool isOn = false;

    private Tween onTween;
    private Tween offTween;

    private void Awake()
    {
        onTween = DOTween.Sequence().Join(transform.DOScale(3, .2f).From().SetEase(Ease.InSine)).Join(image.DOFade(1, .3f).SetEase(Ease.InSine))
            .SetAutoKill(false).Pause();

        onTween.ForceInit();
        // ForceInit applies the From start scale of 3 at once, so scale is put back to one until
        // the cell is switched on.
        transform.localScale = Vector3.one;

        // Grows to 1.5 while fading out, then snaps back to scale 1 so the next On starts at
        // normal size.
        offTween = DOTween.Sequence().Join(transform.DOScale(1.5f, .2f).SetEase(Ease.OutSine)).Join(image.DOFade(0, .3f).SetEase(Ease.OutSine))
            .Append(transform.DOScale(1, 0)).SetAutoKill(false).Pause();
        offTween.ForceInit();
    }

    public void SetOnTweenDelay()
    {
        onTween.SetDelay(.2f);
    }

    public void On()
    {
        isOn = true;
        if (offTween.IsPlaying())
            offTween.Complete();
        onTween.Restart(true);
        base.touchable = false;
    }

    public void hideImage()
    {
        if (onTween.IsPlaying())
            onTween.Complete();
        if (image.color.a != 1)
            image.SetAlpha(1);
        offTween.Restart(true);
    }

    public void Reset()
    {
        if (isOn)
        {
            if (onTween.IsPlaying())
                onTween.Complete();
            offTween.Restart(true);
            base.touchable = true;
            isOn = false;
        }
    }

    /// <summary>
    /// 获取下一个点的cellId
    /// </summary>
    public int GetNextCellId()
    {
        // Ids step 5 per row and the result is cached. Direction 4 with steps 2 gives +10,
        // direction 1 with steps 2 gives -10+2 = -8, and direction 7 with steps 1 gives 6, negated
        // to -6. Other directions give id itself.
        if (nextId == -1)
        {
            int offset = 0;
            if (direction == 1)
                offset = 5 * -steps + steps;
            else if (direction == 5)
                offset = 5 * steps - steps;
            else if (direction == 2 || direction == 6)
                offset = steps;
            else if (direction == 0 || direction == 4)
                offset = 5 * steps;
            else if (direction == 3 || direction == 7)
                offset = 5 * steps + steps;

            if (direction == 0 || direction == 6 || direction == 7)
                offset = -offset;

            nextId = id + offset;
        }

        return nextId;
    }


    #region interface
    public bool IsTrue()
    {
        return isOn;
    }
    #endregion


    public void OnPointerDown(PointerEventData eventData)
    {
        OnAction.Invoke(this);
    }
}
