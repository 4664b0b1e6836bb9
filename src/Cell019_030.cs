using System;
using UnityEngine;

public class Cell019_030 : Element
{
    public bool solutionCell; // This cell will be the place of a solution item. 

    public Item019_030 item; // Cell has an item 
    public Cell019_030[] nearCells;

    /// <summary>
    /// Only a touch between the min and max distance from this cell counts as a step; this stops
    /// tiny jitters and skipped cells. The cell found must still contain the touch point.
    /// </summary>
    public Cell019_030 GetNearCellAtPoint(Vector2 touchPoint, float minSearchDistance, float maxSearchDistance)
    {
        // To find near cells we could search every nearcell but this way is very performance friendly.
        // Check distance between cell pos and touch pos
        float distance = Vector2.Distance(pos, touchPoint);
        if (distance > minSearchDistance && distance < maxSearchDistance)
        {
            for (int i = 0; i < nearCells.Length; i++)
            {
                Cell019_030 cell = nearCells[i];
                if (cell)
                {
                    if (cell.Contains(touchPoint))
                    {
                        return cell;
                    }
                }
            }
        }


        return null;
    }

    public bool Contains(Vector2 point)
    {
        // Both the point and pos are in the parent's space.
        return rect.rect.Contains(point - pos); // Sub cell pos because RectTransform.rect variable is local rect
    }


}
