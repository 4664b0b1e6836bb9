/*
 * A slot in a swap puzzle: dropping an Item009 from another cell swaps the two items and then
 * fires onPushed so the puzzle can re-check. IsTrue compares the held item with the expected one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Cell009 : Element, IDropObjectHandler, ICheck {

	public Item009 item;
	public Item009 trueItem;

	public Vector2 itemPos;

	public CallbackAction onPushed;

	public void OnDropObject(PointerEventData eventData)
	{
		if (eventData.pointerDrag != null)
		{
			Item009 item = eventData.pointerDrag.GetComponent<Item009>();
			if (item)
			{
				if (item != this.item)
				{
					// The dropped item's old cell takes this cell's item before the next Push
					// overwrites this.item.
					item.cell.Push(this.item, false);
					Push(item, true);
				    onPushed.Invoke();
                }
			}
		}
	}

	public void Push(Item009 targetItem, bool fast)
	{
		this.item = targetItem;
        this.item.cell = this;

        targetItem.transform.SetAsLastSibling ();
		// Touch stays off until the move finishes, so the item can't be grabbed mid-flight.
		targetItem.DisableTouch ();

		targetItem.transform.DOLocalMove(itemPos, fast ? 0.2f : 0.5f, false).
			SetEase(Ease.OutSine).
			OnComplete(delegate () {
				targetItem.EnableTouch ();
			});
		
        SFXManager.Inst.PlayGameSimpleHit ();
    }

	public bool IsTrue()
	{
		return item == trueItem;
	}
}
