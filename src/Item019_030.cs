using UnityEngine;

public class Item019_030 : Element
{
    public bool isFirst;
    public bool isHead;

    public Cell019_030 cell; // The cell where the item is located
    public Item019_030 nextItem; // Next item from solution
    public Item019_030 prevItem; // Previous item from solution

    public void SetCell(Cell019_030 targetCell)
    {
        // Set cell
        cell = targetCell;
        pos = cell.pos;
    }

    public void ResetCell()
    {
        cell = null;
    }

    /// <summary>
    /// Following prevItem from the head walks back along the chain. Every item in a chain must
    /// share the same isFirst value for the walk to stay in one direction.
    /// </summary>
    public Item019_030 Next(bool fromFirst)
    {
        // isFirst variable must be to same for all items
        // from first = prev item (First item has not previous item)
        // from last = next item (Last item has not next item)
        if (fromFirst)
        {
            return prevItem;
        }
        else
        {
            return nextItem;
        }
    }

}
