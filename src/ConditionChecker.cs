/*
 * True only when every listed ConditionBase is true, stopping at the first false; an empty list is
 * true.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConditionChecker : ConditionBase
{
    public List<ConditionBase> conditions;

    public override bool IsTrueCondition()
    {
        return conditions.All(condition => condition.IsTrueCondition());
    }
}
