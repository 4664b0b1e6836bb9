/*
 * The puzzle is solved once every item has dropped. The result is also stored in isComplete, which
 * Button033 reads to keep its image shown.
 */
using UnityEngine;

public class Puzzle033 : ConditionBase
{
    public Item033[] items;

    public bool isComplete;

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for(int i = 0; i < items.Length; i++)
        {
            if(items[i].IsTrue() == false)
            {
                isTrue = false;
                break;
            }
        }
        isComplete = isTrue;
        return isComplete;
    }
}
