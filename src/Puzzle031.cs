/*
 * Matches cells by id. The first press lights a cell and remembers it, and a press on a cell with
 * the same id lights that one too and checks completion. A mismatched press turns every lit cell
 * off and plays an error sound.
 */
using UnityEngine;

public class Puzzle031 : ConditionBase
{
    public AudioClip actionSound;
    public AudioClip errorSound;
    public AudioClip trueSound;

    [Space]
    public Cell031[] cells;

    Cell031 prevCell;


    void Awake()
    {
        for(int i = 0; i < cells.Length; i++)
        {
            cells[i].onAction = OnCellAction;
        }
    }

    public void OnCellAction(Cell031 cell)
    {
        SFXManager.Inst.PlayCustomSound(actionSound);
        if(prevCell == null)
        {
            prevCell = cell;
            cell.On();
        }
        else if(cell.id == prevCell.id)
        {
            cell.On();
            prevCell = null;

            CheckCondition();
            SFXManager.Inst.PlayCustomSound(trueSound);
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Matched pairs are lit too, so this turns them off as well and one mismatch clears all
    /// progress.
    /// </summary>
    void Reset()
    {
        prevCell = null;

        for(int i = 0; i < cells.Length; i++)
        {
            if(cells[i].isOn)
            {
                cells[i].Off();
            }
        }
        SFXManager.Inst.PlayCustomSound(errorSound);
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
        return isTrue;
    }
}
