/*
 * Manages the inventory slots owned by the game scene's InventoryController. The controller is
 * looked up again through GUIManager on every access, so the GUI must exist before any call. Items
 * go into the first free slot in list order. The active item is the one in the first occupied slot
 * flagged active. LevelManager calls Reset between levels to empty every slot.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class InventoryManager : Singleton< InventoryManager > {

    InventoryController controller {
        get { return Singleton<GUIManager>.Inst.controller.gameScene.guiPanel.inventoryController; }
    }
    List<InventorySlot> slots {
        get { return controller.slots; }
    }

    
    public void Reset() {
        for(int i = 0; i < slots.Count; i++) {
            InventorySlot slot = slots[i];
            slot.Reset();
        }
    }




    // --- API methods

    public bool Push(InventoryItem item) {
        // An item that doesn't allow multiple pickups is removed first, so picking it up again
        // leaves one copy in the first free slot rather than two.
        if(ContainsItem(item) && !item.multiplePickup) {
            Remove(item);
        }
        bool result = false;
        // When every slot is occupied, nothing is stored, no sound plays and false is returned.
        InventorySlot freeSlot = FreeSlot;
        if( freeSlot != null ) {
            freeSlot.PushItem(item);

            if(item.soundOnPickup) {
                SFXManager.Inst.PlayInventoryPickup();
            }
            result = true;
        }
        return result;
    }

    public bool Remove(InventoryItem item) {
        for(int i = 0; i < slots.Count; i++) {
            InventorySlot slot = slots[i];
            // Only the first occupied slot holding the item is cleared; other copies of a
            // multiple-pickup item stay.
            if(slot.IsFree == false && slot.Item == item) {
                slot.Reset();
                return true;
            }
        }
        return false;
    }

    public bool RemoveActiveItem() {
        InventorySlot activeSlot = ActiveSlot;
        if(activeSlot && activeSlot.IsFree == false) {
            activeSlot.Reset();
            return true;
        }
        return false;
    }

    public bool IsActiveItemEquals(InventoryItem item) {
        InventoryItem currentItem = ActiveItem;
        // A null argument never matches, because an empty active item returns false before the
        // comparison.
        if(currentItem && currentItem == item) {
            return true;
        }
        return false;
    }

    public bool ContainsItem(InventoryItem item) {
        return GetItemSlot(item) != null;
    }

    public InventorySlot GetItemSlot(InventoryItem item) {
        for(int i = 0; i < slots.Count; i++) {
            InventorySlot slot = slots[i];
            if(slot.Item == item) {
                return slot;
            }
        }
        return null;
    }

    public void DeactivateActiveSlot() {
        InventorySlot slot = ActiveSlot;
        if(slot) {
            ActiveSlot.Deactivate();
        }
    }

    public void DeactivateSlot(InventoryItem item) {
        InventorySlot slot = GetItemSlot(item);
        if(slot) {
            slot.Deactivate();
        }
    }

    public void DeactivateSlots() {
        for(int i = 0; i < slots.Count; i++) {
            InventorySlot slot = slots[i];
            if(slot.IsActive) {
                slot.Deactivate();
            }
        }
    }



    // --- Getters

    public InventoryItem ActiveItem {
        get {
            InventorySlot activeSlot = ActiveSlot;
            return activeSlot ? activeSlot.Item : null;
        }
    }
    public InventorySlot ActiveSlot {
        get {
            for(int i = 0; i < slots.Count; i++) {
                InventorySlot slot = slots[i];
                // A slot flagged active but empty is skipped, so ActiveItem is null rather than a
                // stale item.
                if(slot.IsFree == false && slot.IsActive == true) {
                    return slot;
                }
            }
            return null;
        }
    }

    public InventorySlot FreeSlot {
        get {
            for(int i = 0; i < slots.Count; i++) {
                InventorySlot slot = slots[i];
                if(slot.IsFree) {
                    return slot;
                }
            }
            return null;
        }
    }

    public bool IsFull {
        get {
            return FreeSlot == null;
        }
    }


    public void CacheInventorySlotPickupTween() {
        // Builds a paused push tween with zero arguments on the first slot and kills it at once
        // without completing it; this throws if there are no slots.
        var tween = slots[0].CreatePushTween(0, 0, Vector3.zero, 0, 0).Pause();
        tween.Kill(false);
    }
}
