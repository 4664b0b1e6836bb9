/*
 * A grid cell that holds at most one colored item. A press plays a hit sound and moves the item
 * into the first empty neighbor in nearCells order. The receiving cell fires OnCellPush before the
 * item's 0.2-second slide starts, so listeners see the new contents at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell041 : Element ,IPointerDownHandler
{
    public Item041 item;

    [Space]
    public Cell041[] nearCells;

    public UnityEngine.Events.UnityAction OnCellPush;

    public bool isEmpty
    {
        get { return item == null; }
    }

    public int itemColorId
    {
        // An empty cell reports color 0, which Indicator041 pairs with the other cell's color.
        get { return item == null ? 0 : item.colorId; }
    }

    public void Push(Item041 targetItem)
    {
        if (item != null)
        {
            Debug.LogError("[Error] Cell: '" + name + "' already contains Item: '" + item.name + "'");
        }
        item = targetItem;

        // Called without a null check, so Puzzle041.Awake must assign it before any push.
        this.OnCellPush();

        item.rect.DOAnchorPos(this.pos, .2f).SetEase(Ease.OutSine);
    }

    private void Move(int targetDirection)
    {
        Cell041 targetCell = nearCells[targetDirection];
        Item041 pushedItem = item;
        item = null;
        targetCell.Push(pushedItem);
    }


    private void TryPushToEmptyNearCell()
    {
        if (item == null) return;

        int targetDirection = -1;

        for (int i = 0; i < nearCells.Length; i++)
        {
            // Unassigned neighbor slots are skipped, so edge cells can leave directions empty.
            if (nearCells[i])
            {
                if (nearCells[i].isEmpty)
                {
                    targetDirection = i;
                    break;
                }
            }
        }

        if (targetDirection != -1)
        {
            this.Move(targetDirection);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
        this.TryPushToEmptyNearCell();
    }
}
