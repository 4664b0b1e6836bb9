/*
 * A clickable cell in a graph puzzle. It knows its neighbouring cells and the link items next to
 * it, and it forwards each press to the handler stored in OnAction. The sprite swap shows whether
 * it is the current cell.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Cell029 : Element, IPointerDownHandler
{
    public Element imageObject;
    public Sprite offSprite;
    public Sprite onSprite;

    public Cell029[] nearCells;
    public Item029[] nearItems;

    public UnityAction<Cell029> OnAction;


    void Awake()
    {
        
    }

    public void On()
    {
        imageObject.image.sprite = onSprite;
    }

    public void Off()
    {
        imageObject.image.sprite = offSprite;
    }    

    /// <summary>
    /// Null slots are skipped, so an empty or all-null array counts as all on.
    /// </summary>
    public bool IsAllItemsOn()
    {
        for(int i = 0; i < nearItems.Length; i++)
        {
            Item029 item = nearItems[i];
            if(item == null)
                continue;

            if(item.isOn == false)
                return false;
        }
        return true;
    }

    public bool IsNearCell(Cell029 targetCell)
    {
        for(int i = 0; i < nearCells.Length; i++)
        {
            if(nearCells[i] == targetCell){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares every pair of entries and returns the first item listed by both cells, which is the
    /// link they share, or null. Null entries on either side are ignored.
    /// </summary>
    public Item029 GetJointItem(Cell029 targetCell)
    {
        for(int i = 0; i < nearItems.Length; i++)
        {
            Item029 item = nearItems[i];
            if(item == null)
                continue;

            for(int j = 0; j < targetCell.nearItems.Length; j++)
            {
                Item029 item2 = targetCell.nearItems[j];

                if(item2 == null)
                    continue;

                if(item == item2)
                    return item;
            }
        }
        return null;
    }

    public void Action()
    {
        // OnAction has to be set before any press arrives. Puzzle029 assigns it in its Awake.
        OnAction(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Action();
    }
}
