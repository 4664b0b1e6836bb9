/*
 * Remembers the item it holds at Awake as correct; IsTrue then checks that the current item has
 * that id.
 */
using UnityEngine;

public class Cell039 : Element, ICheck
{
    public Item039 item;
    public Item039 trueItem;
    private void Awake()
    {
        this.trueItem = this.item;
    }

    public bool IsTrue()
    {
        return item.id == trueItem.id;
    }
}
