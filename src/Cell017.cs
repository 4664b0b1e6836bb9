/*
 * A cell holding a stack of items whose top item can be dragged out. Begin drag pops it into
 * dragItem, and Update eases it toward the pointer. A drop on another Cell017 moves it there if
 * that cell's top id is lower; otherwise end drag pushes it back home. Pointer down and up report
 * through onBeginAction and onEndAction. isLock, set from outside, blocks every handler except
 * OnDrop and the isDragged reset in OnEndDrag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Cell017 : Element
    , IPointerDownHandler
    , IBeginDragHandler
    , IDragHandler
    , IEndDragHandler
    , IPointerUpHandler
    , IDropHandler
{
    /// <summary>
    /// Vertical spacing per item, scaled by each item's Y scale in GetItemPos.
    /// </summary>
    public float posDelta;


    public Item017[] startItems;
    public UnityAction<Cell017> onBeginAction;
    public UnityAction<Cell017> onEndAction;
    public UnityAction onItemPush;



    #region Private variables
    /// <summary>
    /// Only the top item can be read, dragged or covered.
    /// </summary>
    Stack<Item017> items; // All items in this cell.
    Item017 dragItem; // Current drag item 

    bool isDragged;
    /// <summary>
    /// Seconds since the drag began; it drives the decay of dragOffset and is zeroed whenever no
    /// drag is active.
    /// </summary>
    float dragOffsetTime;
    Vector2 dragOffset;

    public bool isLock;

    Vector2 targetDragPos;

    void Awake()
    {
        items = new Stack<Item017>();

        // Push start items
        foreach (var item in startItems)
        {
            PushItem(item, true);
        }
    }
    #endregion

    /// <summary>
    /// Check is Cell condition True
    /// </summary>
    /// <param name="targetCount"></param>
    /// <returns></returns>
    public bool IsTrue(int targetCount)
    {
        // Has Exact item count?
        return items.Count == targetCount;
    }


    #region Old mobile phone bug fixer
    /// <summary>
    /// Some mobile devices have a bug. They fire the touch events twice when the object has a collider2d.
    /// The object who has the old pointerEventData.pointerId is the real one. 
    /// So we should avoid these extra touches with the code below.
    /// </summary>
    bool isMultitouch(PointerEventData eventData)
    {
        // Only pointer id 0 or negative ids, such as mouse buttons, are handled.
        return eventData.pointerId > 0;
    }
    #endregion

    public Vector2 GetItemPos()
    {
        float linePosY = 0;
        foreach (var item in items)
        {
            // Example: two stacked items of scale 1 with posDelta 50 place the next item at pos.y
            // + 100. PushItem calls this before pushing, so the new item's own height is not
            // counted.
            linePosY += item.rect.localScale.y * posDelta;
        }

        return new Vector2(pos.x, pos.y + linePosY);
    }

    public int LastItemId()
    {
        if (items.Count == 0)
        {
            // An empty cell reports 0, so it accepts any dropped item with a positive id.
            return 0;
        }

        return items.Peek().id;
    }

    public Item017 PopItem()
    {
        return items.Count > 0 ? items.Pop() : null;
    }

    /// <summary>
    /// Push item to this cell
    /// </summary>
    public void PushItem(Item017 item, bool forced = false)
    {
        // The slot is computed from the current stack before the item joins it.
        item.rect.DOLocalMove(GetItemPos(), 0.3f).SetEase(Ease.OutSine);

        items.Push(item);
        // Forced pushes from Awake skip both onItemPush and the sound, so start items trigger no
        // condition check.
        if (!forced)
        {
            onItemPush();

            SFXManager.Inst.PlayGameSimpleHit();
        }
    }

    void Update()
    {

        if (isDragged)
        {
            dragOffsetTime += Time.deltaTime;
            if (dragOffsetTime < 1f)
            {
                // Lerp uses the growing time as its factor, so the grab offset shrinks to zero
                // within one second and the item then sits exactly at the pointer.
                dragOffset = Vector2.Lerp(dragOffset, Vector2.zero, dragOffsetTime);
                dragItem.pos = targetDragPos + dragOffset;
            }
            else
            {
                dragItem.pos = targetDragPos;
            }
        }
        else
        {
            dragOffsetTime = 0;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isMultitouch(eventData)) return;
        if (isLock) return;

        isDragged = true;

        dragItem = PopItem();
        if (dragItem == null)
        {
            isDragged = false;
            return;
        }
        Debug.Log("OnBeginDrag");

        // Pointer points are converted into the parent's local space, the space pos uses. Storing
        // the offset keeps the item from jumping to the finger at grab time.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out targetDragPos);
        dragOffset = dragItem.pos - targetDragPos;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isMultitouch(eventData)) return;
        if (isLock) return;

        if (!isDragged)
        {
            return;
        }

        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out targetDragPos);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Cleared before the guards so Update stops moving the item even when the end event is
        // ignored.
        isDragged = false;

        if (isMultitouch(eventData)) return;
        if (isLock) return;

        Debug.Log("OnEndDrag");

        if (dragItem != null)
        {
            PushItem(dragItem, false);
            dragItem = null;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Cell017 dragCell = eventData.pointerDrag.GetComponent<Cell017>();
        // The target must be higher than its current top id, e.g. an item with id 3 may cover 2
        // but not 4.
        if (dragCell && dragCell.dragItem && LastItemId() < dragCell.dragItem.id)
        {
            PushItem(dragCell.dragItem, false);
            // Unity runs the drop handler before the drag source's end drag, so clearing dragItem
            // here keeps OnEndDrag from returning the item to its old cell.
            dragCell.dragItem = null;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isMultitouch(eventData)) return;

        if (isLock) return;

        onBeginAction(this);

        SFXManager.Inst.PlayGameSimpleHit();
    }


    public void OnPointerUp(PointerEventData eventData)
    {

        if (isMultitouch(eventData)) return;

        if (isLock) return;

        onEndAction(this);
    }



}
