/*
 * A slot that accepts one dragged Item018, tweens it to the slot's position over 0.3 seconds,
 * marks it placed and reports the drop; pressing a filled slot resets and releases the item, and
 * IsTrue compares the held item's id with requiredItemId.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Cell018 : Element, IDropObjectHandler , ICheck, IPointerDownHandler
{
    public Item018 item;
    public int requiredItemId;
    public int rotateDirection;
    public AudioClip gearSound;
    public CallbackAction onDropCallback;

    public void PushItem(Item018 targetItem, bool forced = false)
    {
        targetItem.rect.DOMove(worldPos, 0.3f).SetEase(Ease.OutSine);
        item = targetItem;
        item.isPlaced = true;
        item.dragObject.SetBackupTouchable(false);
        SFXManager.Inst.PlayCustomSound(gearSound);
    }

    public void OnDropObject(PointerEventData eventData)
    {
        // An occupied slot ignores further drops, so it holds at most one item.
        if (item)
            return;

        Item018 targetItem = eventData.pointerDrag.GetComponent<Item018>();
        if (targetItem)
        {
            PushItem(targetItem);
            onDropCallback();
        }
    }

    private void Reset()
    {
        item.Reset();
        // Cleared after the item's own reset so the slot accepts drops again.
        item = null;
        SFXManager.Inst.PlayCustomSound(gearSound);
    }

    public bool IsTrue()
    {
        if (!item)
            return false;

        return item.id == requiredItemId;
    }

    public void RotateItem()
    {
        item.Rotate(rotateDirection);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (item)
            Reset();
    }
}
