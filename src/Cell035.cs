/*
 * A grid cell that holds at most one Item035. When tapped, it slides its item into the first empty
 * neighbour in nearCells order. Push animates the item to this cell's pos and raises
 * OnCellBeginPush before the move and OnCellPushed after it. Both callbacks must be assigned
 * before any push. IsTrue reports whether the held item equals trueItem.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Cell035 : Element, ICheck, IPointerDownHandler {
	
	public Cell035[] nearCells;

	public Item035 item;
	public Item035 startItem;
	public Item035 trueItem;
	public bool isEmpty { get{ return item == null;}}

	public UnityAction OnCellBeginPush;
	public UnityAction<Cell035> OnCellPushed;

	void Awake ()
	{
		// The start item is placed by setting pos directly, with no animation and no callbacks.
		if(startItem)
		{
			item = startItem;
			item.pos = pos;
		}
	}

	public bool IsTrue ()
	{
		return item == trueItem;
	}

	public void Push (Item035 targetItem)
	{
		// An occupied cell only logs the error, and the incoming item still replaces item.
		if(item != null)
		{
			Debug.LogError("[Error] Cell: '"+name+"' already contains Item: '"+item.name+"'");
		}

		 OnCellBeginPush();

		item = targetItem;
		item.rect.DOAnchorPos(pos, 0.2f).SetEase(Ease.OutSine).OnComplete(()=>{
			 OnCellPushed(this);
		});
	}

	void Move (int targetDirection)
	{
		Cell035 targetCell = nearCells[targetDirection];
 		Item035 curItem = item;

		// Clearing item before Push lets this cell count as empty as soon as the target takes the
		// item.
		item = null;
		targetCell.Push(curItem);
	}

	void TryPushToEmptyNearCell ()
	{
		if(item == null)
		{
			return;
		}

		// find null item near cell
		int targetDirection = -1;
		// The lowest empty index wins and null slots are skipped. For example, if slot 0 is null
		// and slot 2 is empty, direction 2 is chosen.
		for(int i=0; i<nearCells.Length; i++)
		{
			if(nearCells[i] && nearCells[i].isEmpty)
			{
				targetDirection = i;
				break;
			}
		}

		//move to emty near cell
		if(targetDirection != -1)
		{
			Move(targetDirection);
		}
	}

	// user touch
	public void OnPointerDown (PointerEventData eventData)
	{
		SFXManager.Inst.PlayGameSimpleHit();
		TryPushToEmptyNearCell();
	}
}
