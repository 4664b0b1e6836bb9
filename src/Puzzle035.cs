/*
 * Coordinates push cells. Input to the whole group is disabled when a push begins and enabled
 * again after it, unless the push placed the cell's true item and the full check passes. The
 * puzzle is solved when every cell reports true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Puzzle035 : ConditionBase
{
    public Element cellsGroup;
    public Cell035[] cells;
    public Item035[] items;

    public AudioClip moveSound;


    void Awake()
    {
        for(int i = 0; i < cells.Length; i++)
        {
            var cell = cells[i];
            cell.OnCellBeginPush = OnCellBeginPush;
            cell.OnCellPushed = OnCellPushed;
        }
    }

    void OnCellBeginPush()
    {
        cellsGroup.touchable = false;

        SFXManager.Inst.PlayCustomSound(moveSound);
    }

    void OnCellPushed(Cell035 pushedCell)
    {
        // Only a push that leaves the correct item triggers a check. IsTrueCondition re-enables
        // input on failure, so the group stays locked only once the puzzle is solved.
        if(pushedCell.item == pushedCell.trueItem)
        {
            CheckCondition();
        }
        else
        {
            cellsGroup.touchable = true;
        }
        
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for(int i = 0; i < cells.Length; i++)
        {
            if(cells[i].IsTrue() == false)
            {
                isTrue = false;
                break;
            }
        }
        if(isTrue == false)
        {
            cellsGroup.touchable = true;
        }
        return isTrue;
    }
}
