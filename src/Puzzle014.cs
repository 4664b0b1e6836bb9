/*
 * Checks every Cell014 on each toggle. Once all cells are true, it turns cell input off and plays
 * two paused tweens that collapse the tips vertically.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle014 : ConditionBase {
    public Touchable cellsTouchable;
    public Cell014[] cells;
    public Element tip1;
    public Element tip2;

    Tween tip1Tween;
    Tween tip2Tween;

    void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].onToogle = CheckCondition;
        }

        // tip1 waits 0.7s and shrinks in 0.5s, and tip2 waits 0.5s and shrinks in 0.7s, so both
        // finish at 1.2s.
        tip1Tween = tip1.rect.DOScaleY(0, 0.5f).SetEase(Ease.InBack).SetDelay(0.7f).Pause();
        tip2Tween = tip2.rect.DOScaleY(0, 0.7f).SetEase(Ease.InBack).SetDelay(0.5f).Pause();
    }
    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for (int i = 0; i < cells.Length; i++)
        {
            if (!cells[i].IsTrue())
            {
                isTrue = false;
                break;
            }
        }

        if (isTrue)
        {
            cellsTouchable.touchable = false;
            tip1Tween.Play();
            tip2Tween.Play();
        }

        return isTrue;
    }
}
