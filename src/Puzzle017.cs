/*
 * A stack-moving puzzle over Cell017 cells. While one cell is pressed, all the others are locked,
 * and each real item push checks whether any cell holds exactly itemsCount items.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;


public class Puzzle017 : ConditionBase
{
    public int itemsCount;
    public Cell017[] cells;

    void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].onBeginAction = OnBeginAction;
            cells[i].onEndAction = OnEndAction;
            cells[i].onItemPush = OnItemPush;
        }
    }

    public void PlayCompleteAnimation()
    {
        Vector2 targetPos = pos;

        // The checks run in order, so when several of the first three cells are full the last one
        // sets x. With none full, the current position is kept. At least three cells are needed.
        if (cells[0].IsTrue(itemsCount))
        {
            targetPos.x = 380;
        }

        if (cells[1].IsTrue(itemsCount))
        {
            targetPos.x = 190;
        }

        if (cells[2].IsTrue(itemsCount))
        {
            targetPos.x = -380;
        }

        rect.DOLocalMove(targetPos, 0.5f).SetEase(Ease.InOutSine);
    }

    void OnItemPush()
    {
        CheckCondition();
    }

    void OnBeginAction(Cell017 actionCell)
    {
        // The pressed cell stays unlocked but is made untouchable until its pointer up.
        actionCell.touchable = false;

        for (int i = 0; i < cells.Length; i++)
        {
            Cell017 cell = cells[i];
            if (cell != actionCell)
            {
                cell.isLock = true;
            }
        }
    }
    void OnEndAction(Cell017 actionCell)
    {
        actionCell.touchable = true;

        for (int i = 0; i < cells.Length; i++)
        {
            Cell017 cell = cells[i];
            cell.isLock = false;
        }
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = false;

        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i].IsTrue(itemsCount))
            {
                isTrue = true;
                break;
            }
        }

        return isTrue;
    }

}
