/*
 * Records, in press order, the ids of items switched on and counts how many leading pairs follow
 * the sequence 1,1,2,2,3,3 and so on. It is solved when that count equals truePairsCount and no
 * extra items are on.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Password040 : Element, ICheck
{
    public int truePairsCount;

    [Header("Set From Script")]
    public int curPairsCount;

    private List<int> idValues = new List<int>(12);

    public void Action(int targetId, bool isOn)
    {
        if (isOn)
        {
            idValues.Add(targetId);
            // For example, with curPairsCount 0, switching on two items of id 1 gives [1,1]. The
            // count 2 equals 0*2+2, the previous id is 1, and 0 equals 1-1, so the count becomes
            // 1.
            if (idValues.Count == curPairsCount * 2 + 2)
            {
                if (idValues[idValues.Count - 2] == targetId)
                {
                    if (curPairsCount == targetId - 1)
                    {
                        curPairsCount++;
                    }
                }
            }
        }
        else
        {
            int removeIndex = idValues.LastIndexOf(targetId);
            if (removeIndex == -1)
            {
                Debug.LogError("[Error] removeIndex == -1!");
            }
            idValues.RemoveAt(removeIndex);
            if (idValues.Count == curPairsCount * 2 + 2)
            {
                if (idValues[idValues.Count - 2] == curPairsCount + 1 && idValues[idValues.Count - 1] == curPairsCount + 1)
                {
                    curPairsCount++;
                }
            }
            else if (curPairsCount > 0 && removeIndex < curPairsCount * 2)
            {
                // Removing an item inside the confirmed prefix keeps only the pairs before it;
                // removing index 1 from [1,1,2,2] leaves 0 pairs.
                curPairsCount = removeIndex / 2;
            }
        }
    }

    public bool IsTrue()
    {
        return curPairsCount == truePairsCount && idValues.Count == truePairsCount * 2;
    }
}
