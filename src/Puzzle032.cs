/*
 * Wires every slider cell so that each move plays a sound and re-checks. The puzzle is solved when
 * all cells sit on their true steps.
 */
using UnityEngine;

public class Puzzle032 : ConditionBase
{
    public AudioClip moveSound;

    [Space]
    public Cell032[] cells;


    void Awake()
    {
        for(int i = 0; i < cells.Length; i++)
        {
            // This assignment replaces any handler the cell had.
            cells[i].onAction = OnCellAction;
        }
    }

    public void OnCellAction()
    {
        SFXManager.Inst.PlayCustomSound(moveSound);
        CheckCondition();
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
