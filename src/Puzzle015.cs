/*
 * A pipe puzzle. Each cell tap, and Awake once, clears all water flags, refloods from startCell
 * through connected cells, and checks that every finish cell holds water.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle015 : ConditionBase
{
    public Cell015 startCell;
    public Cell015[] cells;
    public Cell015[] finishCells;


    void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].onTouchAction = PushWater;
        }
        PushWater();
    }

    void PushWater()
    {
        // Clearing first is needed because flooding only sets flags, and a rotation can cut a path
        // that carried water before.
        Reset(); // Clear cell status (isWater status) 
        startCell.PushWater(); // Push water from start cell
        CheckCondition();
    }

    void Reset()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].isWater = false;
            cells[i].UpdateItemImage();
        }
    }


    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for (int i = 0; i < finishCells.Length; i++)
        {
            if (!finishCells[i].isWater)
            {
                isTrue = false;
                break;
            }
        }

        return isTrue;
    }

}
