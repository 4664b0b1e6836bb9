using UnityEngine;
using DG.Tweening;

public class Puzzle019_030 : ConditionBase
{
    public float minActionDistance;
    public float maxActionDistance;


    public GridTouchController019_030 gridTouchController;
    public Cell019_030[] cells; // All cells
    public Item019_030[] headItems; // First items in the solutions
    public Item019_030[] solutionsItems; // All items in the solutions


     [HideInInspector]
    public Cell019_030 curentCell;


    void Awake()
    {
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for (int i = 0; i < solutionsItems.Length; i++)
        {
            // Every solution item must have a cell, or this line throws.
            if (!solutionsItems[i].cell.solutionCell)
            {
                isTrue = false;
                break;
            }
        }

        if (isTrue)
        {
            // Clearing the current cell stops any further drag moves after the solve.
            curentCell = null;
        }

        return isTrue;
    }

    // Check touch point, find a cell with an item
    public Cell019_030 FindCellFromTouch(Vector2 touchPoint)
    {
        // Only head items can be grabbed; touches on the body of a chain are ignored.
        for (int i = 0; i < headItems.Length; i++)
        {
            Cell019_030 cell = headItems[i].cell;

            if (cell.Contains(touchPoint))
            {
                return cell;
            }
        }

        return null;
    }

    // Check first touch(lastItem) and last point(touchPoint) of the touch
    public void Check(Vector2 touchPoint)
    {
        // Find near cell
        Cell019_030 nearCell = curentCell.GetNearCellAtPoint(touchPoint, minActionDistance, maxActionDistance);

        // Is there a cell to move and is it empty?
        if (nearCell && !nearCell.item)
        {
            // Move Item
            Move(curentCell.item, nearCell);
            SFXManager.Inst.PlayGameSimpleHit();
        }
    }

    void Move(Item019_030 item, Cell019_030 targetCell)
    {
        bool fromFirst = item.isFirst;

        Item019_030 nextItem = item;
        Cell019_030 currentMoveCell = targetCell;
        // Snake move: each item takes the cell left by the one before it, and the last cell left
        // is emptied.
        while (nextItem != null)
        {
            Cell019_030 oldCell = nextItem.cell;
            currentMoveCell.item = nextItem;
            nextItem.cell = currentMoveCell;

            nextItem.rect.DOLocalMove(nextItem.cell.pos, 0.15f).SetEase(Ease.OutSine);
            currentMoveCell = oldCell;
            nextItem = nextItem.Next(fromFirst);
        }
        currentMoveCell.item = null;

        // The drag follows the head to its new cell before the check, so a solve that clears
        // curentCell stops further drag moves.
        curentCell = targetCell;
        CheckCondition();
    }

}
