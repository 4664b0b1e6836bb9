/*
 * Nesting-box puzzle driven by a joystick. Move pushes controlItem one cell in a 0–3 direction and
 * plays the joystick pulse and moveSound even when the push fails. Reset restores every cell's
 * starting item.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle024 : ConditionBase {

    public JoystickController024 joystickController;

    public Cell024[] cells;
    public Item024[] items;

    [Space]
    public Item024 controlItem;

    [Space]
    public AudioClip moveSound;

    void Awake()
    {
        for (int i = 0; i < items.Length; ++i)
        {
            items[i].OnAction = CheckCondition;
        }
    }

    public void Move(int direction)
    {
        controlItem.Move(direction, true);
        joystickController.Move(direction);
        SFXManager.Inst.PlayCustomSound(moveSound);
    }

    public void Reset()
    {
        for (int i = 0; i < cells.Length; ++i)
        {
            cells[i].Reset();
        }
    }



    public override bool IsTrueCondition()
    {
        bool result = true;

        int i = 0;
        // The puzzle is solved when the chain from controlItem through its containers holds
        // exactly three items, each marked isSolution; that is, the control item inside two nested
        // boxes.
        for (Item024 item = controlItem; item; item = item.container)
        {
            if (!item.isSolution)
            {
                result = false;
                break;
            }

            i++;
        }

        if(i != 3)
        {
            result = false;
        }

        return result;
    }
}
