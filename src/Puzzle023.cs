/*
 * Wires every Item023's OnAction to CheckCondition. The condition holds only when each item
 * reports IsTrue, and an empty items array counts as solved.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Puzzle023 : ConditionBase {

    public Item023[] items;

    void Awake()
    {
        for (int i = 0; i < items.Length; ++i)
        {
            items[i].OnAction = CheckCondition;
        }
    }

    public override bool IsTrueCondition()
    {
        bool result = true;

        for (int i = 0; i < items.Length; ++i)
        {
            if (!items[i].IsTrue())
            {
                result = false;
                break;
            }
        }


        return result;
    }
}
