/*
 * A color-mixing puzzle. Each cell reports an item arrival here, which refreshes every indicator,
 * checks the condition and plays the move sound. Awake also refreshes the indicators so their
 * cached colors match the initial layout. The puzzle is solved when every indicator shows its
 * target color.
 */
using UnityEngine;

public class Puzzle041 : ConditionBase
{
    public AudioClip moveSound;

    [Space]
    public Indicator041[] indicators;
    public Cell041[] cells;
    private void Awake()
    {
        for (int i = 0; i < this.cells.Length; i++)
        {
            this.cells[i].OnCellPush = OnCellPush;
        }

        RefreshIndicators();
    }

    private void OnCellPush()
    {
        RefreshIndicators();
        CheckCondition();
        SFXManager.Inst.PlayCustomSound(moveSound);
    }

    private void RefreshIndicators()
    {
        for (int i = 0; i < indicators.Length; i++)
        {
            indicators[i].Refresh();
        }
    }

    public override bool IsTrueCondition()
    {
        bool trueCondition = true;
        for (int i = 0; i < indicators.Length; i++)
        {
            if (!indicators[i].IsTrue())
            {
                trueCondition = false;
                break;
            }
        }
        return trueCondition;
    }
}
