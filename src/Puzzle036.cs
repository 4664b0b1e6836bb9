/*
 * Turns the indexed shaft on a button's request and rechecks at once; the condition holds when
 * every cell holds its matching item, stopping at the first mismatch.
 */
using UnityEngine;

public class Puzzle036 : ConditionBase
{
    public Shaft036[] shafts;
	public Cell036[] cells;

    public void TurnShaft(int shaftIndex)
    {
        shafts[shaftIndex].Turn();
        CheckCondition();
    }

    public override bool IsTrueCondition()
    {
        bool result = true;

		for (int i = 0; i < cells.Length; i++)
		{
            if (!cells[i].IsTrue())
            {
                result = false;
                break;
            }
        }

        return result;
    }
}
