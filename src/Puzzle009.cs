/*
 * In Awake, links each cell's starting item back to that cell, places it at the cell's item
 * position and routes swaps to CheckCondition. Solved means every cell holds its trueItem.
 */
using UnityEngine;

public class Puzzle009 : ConditionBase {

	public Cell009[] cells;
	public Item009[] items;

	private void Awake() {

		for (int i = 0; i < cells.Length; i++) {
			var cell = cells[i];
            // Every cell must have an item assigned in the scene, or this line throws.
            cell.item.cell = cell;
			cell.item.pos = cell.itemPos;
			cell.onPushed = CheckCondition;
        }
	}

	override public bool IsTrueCondition()
	{
		bool isTrue = true;

		for (int i = 0; i < cells.Length; i++)
		{
			var cell = cells[i];
			if (!cell.IsTrue())
			{
				isTrue = false;
				break;
			}
		}

		return isTrue;
	}
}
