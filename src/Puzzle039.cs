/*
 * Coordinates a puzzle of rotating shafts whose cells hold items. Awake wires each shaft's turn
 * callbacks and parents the two base items to the first two shafts at local zero. Start then
 * applies the saved start layout. While a shaft turns the buttons are untouchable; when it stops,
 * the condition is checked and the buttons reopen unless the puzzle is complete.
 */
using UnityEngine;

public class Puzzle039 : ConditionBase
{
    public StartConditionPuzzle039 startCondition;
    [Space]
    public Touchable buttonsTouchable;
    [Space]
    public Item039 shaft1baseItem;
    public Item039 shaft2baseItem;
    [Space]
    public Cell039[] cells;
    public Shaft039[] shafts;
    bool isComplete;

    private void Awake()
    {
        for (int i = 0; i < shafts.Length; i++)
        {
            Shaft039 sh = shafts[i];
            sh.OnTurnBegin = OnShaftTurnBegin;
            sh.OnTurnEnd = OnShaftTurnEnd;
        }

        shafts[0].PushItem(this.shaft1baseItem);
        shafts[1].PushItem(this.shaft2baseItem);
        shaft1baseItem.pos = Vector2.zero;
        shaft2baseItem.pos = Vector2.zero;
    }

    private void Start()
    {
        startCondition.SetStartCondition();
    }

    private void OnShaftTurnBegin(Shaft039 shaft)
    {
        buttonsTouchable.touchable = false;
    }

    private void OnShaftTurnEnd(Shaft039 shaft)
    {
        CheckCondition();

        if (isComplete) return;
        buttonsTouchable.touchable = true;
    }

    /// <summary>
    /// Solved when every shaft is back at rotation step 0 and every cell holds an item with its
    /// original id. The result is cached in isComplete so OnShaftTurnEnd can keep the buttons
    /// locked.
    /// </summary>
    public override bool IsTrueCondition()
    {
        isComplete = true;
        for (int i = 0; i < shafts.Length; i++)
        {
            if (!shafts[i].IsTrue())
            {
                isComplete = false;
                break;
            }
        }

        if (isComplete)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                if (!cells[i].IsTrue())
                {
                    isComplete = false;
                    break;
                }
            }
        }

        return isComplete;
    }
}
