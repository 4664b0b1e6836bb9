/*
 * A ConditionBase whose IsTrueCondition always returns true.
 */
using UnityEngine;

public class PuzzleCap : ConditionBase
{
    public override bool IsTrueCondition()
    {
        return true;
    }
}
