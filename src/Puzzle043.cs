/*
 * Holds as a condition only once each Item043's step equals its trueStep. Awake hooks every item's
 * OnAction to the base class's CheckCondition.
 */
using UnityEngine;

public class Puzzle043 : ConditionBase
{
    public Item043[] items;

    void Awake()
    {
        for (int i = 0; i < items.Length; ++i)
        {
            // Every press re-checks the whole set.
            items[i].OnAction = CheckCondition;
        }
    }

    public override bool IsTrueCondition()
    {
        bool result = true;

        for (int i = 0; i < items.Length; ++i)
        {
            // The first mismatch ends the loop. An empty array leaves the result true.
            if (items[i].step != items[i].trueStep)
            {
                result = false;
                break;
            }
        }

        return result;
    }
}
