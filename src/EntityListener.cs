/*
 * Lets an inventory item or a dragged object act on this object. A pointer down or a click applies
 * the active inventory item, and onPointerClick picks which of the two does it. A drop applies the
 * entity being dragged. CheckForAction passes the entity on only if it is targetEntity or is
 * listed in targetEntityArray. EntityAction then may disable touch, may remove the item from the
 * inventory and may play its sound, then runs the item's own action and then the onAction event.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class EntityListener : Element, IPointerDownHandler, IPointerClickHandler, IDropHandler {

    public Entity targetEntity;
    public List<Entity> targetEntityArray;
    public bool onPointerClick;

    [Header("OnAction")]    
    public bool disableTouch;
    public bool removeInventoryItem = true;

    [Space(5)]
    public UnityEvent onAction = new UnityEvent();

    public void EntityAction(Entity entity) {
        Log.log("[EntityListener] OnAction: {0} -> {1}", entity.name, name);

        // Touch is disabled only when both flags hold.
        if (disableTouch && hasTouchableOrImage) {
            touchable = false;
        }

        // The cast assumes that an entity flagged isItem is an InventoryItem. Any other entity
        // with that flag throws InvalidCastException here.
        if (entity.isItem) {
            InventoryItem item = (InventoryItem)entity;

            if (removeInventoryItem) {
                InventoryManager.Inst.Remove(item);
            }

            // The sounds are tried in order: the item's custom clip, then its own AudioSource,
            // then the default click. Only one of them plays.
            if (item.soundOnAction) {
                if (item.customSound) {
                    SFXManager.Inst.PlayInventoryCustomSound(item.customSound);
                }
                else if (item.customAudioSource) {
                    item.customAudioSource.Play();
                }
                else {
                    SFXManager.Inst.PlayButton2Click();
                }
            }

            // The item's own reaction runs before this listener's event at 113, and after any
            // removal from the inventory.
            item.OnAction();
        }

        OnAction();
    }

    /// <summary>
    /// This is virtual, so a subclass can replace or extend what happens after the entity handling,
    /// without touching the target checks.
    /// </summary>
    internal virtual void OnAction() {
        onAction.Invoke();
    }

    internal virtual void CheckForAction(Entity entity) {
        // A null entity does nothing. This covers a press with no active item and a drop of an
        // object that has no Entity.
        if (entity != null) {
            if (entity == targetEntity || targetEntityArray.Contains(entity)) {
                EntityAction(entity);
            }
        }
    }

    #region pointer

    public void OnPointerDown(PointerEventData eventData) {
        if (!onPointerClick) {
            CheckForAction(InventoryManager.Inst.ActiveItem);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (onPointerClick) {
            CheckForAction(InventoryManager.Inst.ActiveItem);
        }
    }

    #endregion

    #region drag

    public void OnDrop(PointerEventData eventData) {
        var go = eventData.pointerDrag;

        if (go) {
            Entity entity;

            // A dragged inventory slot stands for the item it holds. Any other dragged object must
            // carry the Entity itself.
            var slot = go.GetComponent<InventorySlot>();

            if (slot) {
                entity = slot.Item;
            }
            else {
                entity = go.GetComponent<Entity>();
            }

            CheckForAction(entity);
        }
    }

    #endregion

}
