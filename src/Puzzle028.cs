/*
 * Drives the path puzzle. A swipe either lights the unlit neighbour, steps back when it exactly
 * reverses the last step, or bumps in place at an edge or a lit cell. The swipe listener and a
 * cover image follow the current cell, and completion is checked whenever a new cell lights.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle028 : ConditionBase
{

    public Cell028[] cells;

    public Cell028 startCell;

    public SwipeTargetsListener swipeListener;

    public RectTransform activeCellCover;

    public AudioClip moveSound;

    Cell028 curCell;

    void Start()
    {
        SetCurCell(startCell);

        curCell.On();
    }

    public void Move(int direction)
    {
        Cell028 nearCell = curCell.GetNearCell(direction);
        if(nearCell == null)
        {
            curCell.MovePoint(direction, true);
        }
        else
        {
            if(nearCell.isOn == false)
            {
                nearCell.On();
                curCell.MovePoint(direction);
                
                CheckCondition();
            }
            else
            {
                // A lit neighbour's exit points at the current cell only if the path just came
                // from it. For example, after a right move from A to B, A's direction is 1 and its
                // reverse is 3, so swiping left from B undoes the step. Any other lit neighbour is
                // a bump, and the current cell stays put.
                if(direction != nearCell.GetReverseDirection())
                {
                    curCell.MovePoint(direction, true);

                    nearCell = curCell;
                }
                else
                {
                    curCell.MovePoint(direction, true);

                    curCell.Off();
                    nearCell.ResetPoint();
                }
            }
            // In the bump case nearCell was set back to curCell, so this call does nothing.
            SetCurCell(nearCell);
        }

        SFXManager.Inst.PlayCustomSound(moveSound);
    }

    void SetCurCell(Cell028 targetCell)
    {
        // Returning early avoids restarting the cover tween when the cell has not changed.
        if(curCell == targetCell)
            return;

        curCell = targetCell;

        swipeListener.worldPos = curCell.worldPos;

        activeCellCover.DOLocalMove(curCell.pos, 0.2f)
                        .SetEase(Ease.OutSine);
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for(int i = 0; i < cells.Length; i++)
        {
            // Inactive cells are ignored, so a layout can hide cells it does not use.
            if(cells[i].gameObject.activeSelf == true && cells[i].IsTrue() == false)
            {
                isTrue = false;
                break;
            }
        }
        return isTrue;
    }
}
