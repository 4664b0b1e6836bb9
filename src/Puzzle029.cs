/*
 * Runs a puzzle where the player walks between neighbouring cells, lighting the item that each
 * pair of cells shares. Moving to a cell with no shared item, or crossing an item that is already
 * lit, starts a reset. In a reset, unlit items blink, input is blocked for 1.2 s, and then
 * everything turns off. IsTrueCondition itself resets on failure and lights every cell on success.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle029 : ConditionBase
{
    public Touchable cellsTouchable;

    public AudioClip errorSound;
    public AudioSource clickSound;

    [Space]
    public Cell029[] cells;
    public Item029[] items;

    public Cell029 curCell;

    Tween resetTween;

    void Awake()
    {
        for(int i = 0; i < cells.Length; i++)
        {
            // This replaces each cell's handler, so the cells report only here.
            cells[i].OnAction = OnCellAction;
        }

        resetTween = DOTween.Sequence().AppendInterval(1.2f).AppendCallback(OnResetTweenComplete).SetAutoKill(false).Pause();
    }

    void OnCellAction(Cell029 targetCell)
    {
        // The first press picks the start cell. Pressing the current cell again only plays the
        // click.
        if(curCell == null)
        {
            curCell = targetCell;
            curCell.On();
        }
        else
        {
            if(targetCell != curCell)
            {
                bool isNear = curCell.IsNearCell(targetCell);
                Item029 jointItem = null;
                if(isNear){
                    jointItem = curCell.GetJointItem(targetCell);
                }

                if(jointItem != null)
                {
                    curCell.Off();
                    curCell = targetCell;
                    curCell.On();
                    if(jointItem.isOn == false)
                    {
                        jointItem.On();

                        // The full check runs only when the walk stands on a cell whose links are
                        // all lit.
                        if(curCell.IsAllItemsOn()){
                            CheckCondition();
                        }
                    }
                    else
                    {
                        Reset();
                    }
                }
                else
                {
                    Reset();
                }
            }
        }

        clickSound.Play();
    }

    /// <summary>
    /// With immediately set, state clears at once. Otherwise touch is disabled, unlit items blink,
    /// and the clear waits for resetTween.
    /// </summary>
    void Reset(bool immediately = false)
    {
        if(immediately)
        {
            OnResetTweenComplete();
        }
        else
        {
            cellsTouchable.touchable = false;

            for(int i = 0; i < items.Length; i++)
            {
                Item029 item = items[i];
                if(item.isOn == false)
                    item.PlayTween();
            }
            resetTween.Restart(true);

            SFXManager.Inst.PlayCustomSound(errorSound);
        }
    }

    void OnResetTweenComplete()
    {
        curCell.Off();
        curCell = null;
        for(int i = 0; i < items.Length; i++)
        {
            items[i].Off();
        }
        cellsTouchable.touchable = true;
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for(int i = 0; i < items.Length; i++)
        {
            if(items[i].gameObject.activeSelf == true && items[i].isOn == false)
            {
                isTrue = false;
                break;
            }
        }

        // A failed check starts a reset as a side effect of the check.
        if(isTrue == false)
        {
            Reset();
        }
        else
        {
            for(int i = 0; i < items.Length; i++)
            {
                items[i].PlayTween();
            }
            for(int i = 0; i < cells.Length; i++)
            {
                cells[i].On();
            }
        }

        return isTrue;
    }
}
