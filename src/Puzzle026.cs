/*
 * Memory matching puzzle. The first touched card is kept in prevCell, and a second card with the
 * same id keeps both shown, plays trueSound and calls CheckCondition. A mismatch locks touch and
 * runs resetTween, which shows every card, then hides them all, clears the pair and plays
 * errorSound before touch returns. ShowCells gives a timed preview, and the puzzle is solved once
 * every card's isShowed is set.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle026 : ConditionBase {

    public Cell026[] cells;
    public Touchable cellsTouchable;

    [Space]
    public AudioClip errorSound;
    public AudioClip trueSound;
    public AudioClip showAllSound;

    Cell026 prevCell;

    void Awake()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].OnAction = OnCellAction;
        }

        // After a mismatch, all cards show at 0.5 s, all hide and the pair clears at 1.5 s, and
        // touch returns at 1.75 s. The preview hides all cards after 2 s and re-enables touch 0.25
        // s later.
        resetTween = DOTween.Sequence().AppendInterval(0.5f).AppendCallback(ShowAllCells).AppendInterval(1f).AppendCallback(ResetAction).AppendInterval(0.25f).AppendCallback(cellsTouchable.EnableTouch).SetAutoKill(false).Pause();
        hideAllCellsTween = DOTween.Sequence().AppendInterval(2f).AppendCallback(HideAllCells).AppendInterval(0.25f).AppendCallback(cellsTouchable.EnableTouch).SetAutoKill(false).Pause();
    }

    public void ShowCells()
    {
        cellsTouchable.DisableTouch();
        ShowAllCells();
        // Restarted only when not running, so calling it while the preview runs does not extend
        // it, and a finished preview plays again.
        if (!hideAllCellsTween.IsPlaying())
            hideAllCellsTween.Restart();
    }


    void OnCellAction(Cell026 targetCell)
    {
        if(prevCell)
        {
            // Matching ids make a pair. Both cards stay shown, because Show already set isShowed
            // and cleared touchable for each.
            if(prevCell.id == targetCell.id)
            {
                prevCell = null;
                SFXManager.Inst.PlayCustomSound(trueSound);

                CheckCondition();
            }
            else
            {
                cellsTouchable.DisableTouch();
                Reset(false);
            }
        }
        else
        {
            prevCell = targetCell;
        }
        
    }


    void Reset(bool immediately)
    { 
        if(immediately)
        {
            ResetAction();
        }
        else
        {
            cellsTouchable.DisableTouch();
            resetTween.Restart();
        }
        
    }

    void ResetAction()
    {
        HideAllCells();
        prevCell = null;
        SFXManager.Inst.PlayCustomSound(errorSound);
    }

    void ShowAllCellsForced()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].Show(true);
        }
    }

    void ShowAllCells()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].Show();
        }
        SFXManager.Inst.PlayCustomSound(showAllSound);
    }

    void HideAllCells()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].Hide();
        }
    }

    Tween resetTween;
    Tween hideAllCellsTween;


    public override bool IsTrueCondition()
    {
        bool result = true;

        for (int i = 0; i < cells.Length; ++i)
        {
            if(!cells[i].isShowed)
            {
                result = false;
                break;
            }
        }

        return result;
    }
}
