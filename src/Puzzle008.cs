/*
 * Points every item's onAction at CheckCondition, so each tap re-checks. The condition holds when
 * all items sit at their trueValue, and an empty array counts as solved.
 */
using UnityEngine;

public class Puzzle008 : ConditionBase {

	public Item008[] items;

	private void Awake() {
		for (int i = 0; i < items.Length; i++)
		{
			var item = items[i];
			item.onAction = CheckCondition;
		}
	}

	override public bool IsTrueCondition()
	{
		bool isTrue = true;
		for (int i = 0; i < items.Length; i++)
		{
			var item = items[i];
			if (item.value != item.trueValue){
				isTrue = false;
				break;
			}
		}
		return isTrue;
	}
}
