/*
 * Links the dial, the toggle items and the password. The pointer button toggles the item at the
 * dial's step index, records it and shows the pair count; the check button tests the password.
 */
using UnityEngine;
using UnityEngine.UI;

public class Puzzle040 : ConditionBase
{
    public Password040 password;
    public Pointer040 pointer;
    public Text pairCountText;
    public Item040[] items;

    public void OnCheckButtonAction()
    {
        CheckCondition();
    }

    public void OnPointerButtonAction()
    {
        // The items array needs at least rotateStepsCount entries, one per dial step.
        Item040 curItem = items[pointer.curStepIndex];
        curItem.Toggle();
        password.Action(curItem.id, curItem.isOn);
        pairCountText.text = password.curPairsCount.ToString();
    }

    public override bool IsTrueCondition()
    {
        return password.IsTrue();
    }
}
