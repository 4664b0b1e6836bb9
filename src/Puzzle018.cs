/*
 * Re-checks after every drop into a Cell018. Once all cells are true, it has each cell rotate its
 * item and then reports success.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle018 : ConditionBase
{
    public Cell018[] cells;

    void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].onDropCallback = CheckCondition;    
        }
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
            // Rotation runs inside the check, so it starts on the same drop that completes the
            // puzzle.
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i].RotateItem();
            }
        }

        return isTrue;
    }

}
