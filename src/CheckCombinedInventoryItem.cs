/*
 * A condition that holds when every item in subItems is in the inventory. Each call to
 * OnPickupSubItem removes at most one pending part. Once all parts are present, it removes them
 * from the inventory and picks up the combined item through adapter.item.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckCombinedInventoryItem : ConditionBase
{
    public InventoryItem[] subItems;
    private List<InventoryItem> pendingSubItems;

    [Space(5)]
    public bool setPosToPickupItem = true;


    public void Awake()
    {
        // The pending list is built in both Awake and OnPickupSubItem, so it exists whichever runs
        // first.
        if (pendingSubItems == null)
        {
            pendingSubItems = new List<InventoryItem>(subItems);
        }
    }

    public void OnPickupSubItem()
    {
        if (pendingSubItems == null)
        {
            pendingSubItems = new List<InventoryItem>(subItems);
        }

        InventoryItem lastAppliedItem = null;

        //find and remove phase
        for (int k = pendingSubItems.Count - 1; k >= 0; k--)
        {
            if (Singleton<InventoryManager>.Inst.ContainsItem(pendingSubItems[k]))
            {
                if (pendingSubItems.Count == 1) lastAppliedItem = pendingSubItems[k];
                pendingSubItems.RemoveAt(k);
                break;
            }
        }


        if (IsTrueCondition())
        {
            //mix success
            RemoveOtherFromInventory();

            // lastAppliedItem can be null when every part is already owned but none was the final
            // pending entry. In that case pos is left unchanged.
            if (lastAppliedItem && setPosToPickupItem)
            {
                pos = lastAppliedItem.pos;
            }

            adapter.item.Pickup();
        }
    }

    private void RemoveOtherFromInventory()
    {
        foreach (InventoryItem it in subItems)
        {
            if (Singleton<InventoryManager>.Inst.ContainsItem(it))
                Singleton<InventoryManager>.Inst.Remove(it);
        }
    }

    public override bool IsTrueCondition()
    {
        // An empty subItems array yields true.
        bool isTrueCondition = true;
        foreach (InventoryItem item in subItems)
        {
            if (!Singleton<InventoryManager>.Inst.ContainsItem(item))
            {
                isTrueCondition = false;
                break;
            }
        }

        return isTrueCondition;
    }



}
