/*
 * Rotation puzzle: each button shifts the items along its cells by one place, and each finished
 * push calls CheckCondition. The condition holds once no push animation is running and every cell
 * holds its trueItem.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle020 : ConditionBase
{
    public Cell020[] cells;
    public Item020[] items;
    public Button020[] buttons;

    public AudioClip buttonSound;

    void Awake()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].onPushed = CheckCondition;
        }
        for (int i = 0; i < buttons.Length; ++i)
        {
            buttons[i].onTouchCallback = OnButtonTouch;
        }
    }

    void OnButtonTouch(Button020 button)
    {
        // The item at index 3 is saved first; with four cells holding A, B, C and D, the result is
        // D, A, B, C. Pushing from the end backwards reads each item before its cell is
        // overwritten.
        Item020 firstItem = button.cells[3].item;
        for (int i = button.cells.Length - 1; i > 0; --i)
        {
            button.cells[i].Push(button.cells[i - 1].item);
        }
        button.cells[0].Push(firstItem);
    }

    public override bool IsTrueCondition()
    {
        bool result = true;

        for (int i = 0; i < items.Length; ++i)
        {
            // A running tween with id "Item039" means items are still moving, so the check fails.
            if (DOTween.IsTweening("Item039"))
            {
                result = false;
                break;
            }
        }

        if (result)
        {
            for (int i = 0; i < cells.Length; ++i)
            {
                if (!cells[i].IsTrue())
                {
                    result = false;
                    break;
                }
            }
        }


        return result;
    }
}
