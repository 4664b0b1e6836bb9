using UnityEngine;
using DG.Tweening;

public class Puzzle027 : ConditionBase {

    public Item027[] items;

    public Item027 finishItem;
    public RectTransform finishTrigger;

    // Use this for initialization
    void Awake()
    {
        SetKinematic(true);

        for (int i = 0; i < items.Length; ++i)
        {
            Item027 item = items[i];
            // All items get mass 20 first, and then the target gets its original mass back, so
            // only the dragged item stays light.
            item.OnBeginDragAction = delegate (Item027 targetItem) { SetMass(true); targetItem.SetMass(false); };
            item.OnEndDragAction = delegate (Item027 targetItem) { SetMass(false); };
        }
    }

    public void SetKinematic(bool value)
    {
        for (int i = 0; i < items.Length; ++i)
        {
            items[i].SetKinematic(value);
        }
    }

    public void SetMass(bool value)
    {
        for (int i = 0; i < items.Length; ++i)
        {
            items[i].SetMass(value);
        }
    }

    /// <summary>
    /// Dragging is broken on every item before finishItem slides to finishTrigger over 0.3 s.
    /// </summary>
    public void OnFinishAction()
    {
        for (int i = 0; i < items.Length; ++i)
        {
            items[i].dragRigidbody2D.BreakDragging();
        }

        finishItem.transform.DOMove(finishTrigger.position, 0.3f).SetEase(Ease.OutSine);
        CheckCondition();
    }

    public override bool IsTrueCondition()
    {
        return true;
    }
}
