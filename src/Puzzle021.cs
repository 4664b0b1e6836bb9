/*
 * Path puzzle: from startCell, the player must touch cells in the order that each lit cell names
 * through GetNextCellId. A correct touch hides the previous cell's image, turns the new cell on
 * and plays actionSound, and reaching finishCell calls CheckCondition, whose test always passes. A
 * wrong touch resets every cell, restarts from startCell and plays errorSound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class Puzzle021 : ConditionBase
{
    public Cell021 startCell;
    public Cell021 finishCell;
    public Cell021[] cells;

    public AudioClip actionSound;
    public AudioClip errorSound;

    Cell021 prevCell;
    int targetNextCellId;

    void Awake()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].OnAction = OnCellAction;
        }
    }

    void Start()
    {
        StartPuzzle();
        startCell.SetOnTweenDelay();
    }

    void StartPuzzle()
    {
        prevCell = startCell;
        startCell.On();
        targetNextCellId = startCell.GetNextCellId();
    }

    public void OnCellAction(Cell021 cell)
    {
        if (cell.id == targetNextCellId)
        {
            if (prevCell)
            {
                prevCell.hideImage();
            }
            prevCell = cell;
            cell.On();

            // finishCell ends the run, so no next target is read from it.
            if (cell == finishCell)
            {
                CheckCondition();
            }
            else
            {
                targetNextCellId = cell.GetNextCellId();
            }


            SFXManager.Inst.PlayCustomSound(actionSound);

        }
        else
        {
            // The wrongly touched cell is hidden before all cells reset.
            cell.hideImage();

            OnError();
        }
    }

    public void OnError()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].Reset();
        }
        StartPuzzle();

        SFXManager.Inst.PlayCustomSound(errorSound);
    }

    public override bool IsTrueCondition()
    {
        return true;
    }
}
