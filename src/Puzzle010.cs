/*
 * Makes every digit item recheck the condition on each press; the condition holds only when all
 * items show their target digits.
 */
using UnityEngine;

public class Puzzle010 : ConditionBase
{
    public Item010[] items;

    void Awake()
    {
        foreach (Item010 item in items)
        {
            item.OnAction = CheckCondition;
        }
    }

    public override bool IsTrueCondition()
    {
        foreach (Item010 item in items)
        {
            if (!item.IsTrue())
            {
                return false;
            }
        }

        return true;
    }
}
