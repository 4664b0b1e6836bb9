/*
 * A puzzle slot with an expected id and its current item; the check passes only when the held
 * item's id equals the slot's id.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Cell036 : Element, ICheck
{
    public int id;
    public Item036 item;

    public void PushItem(Item036 targetItem)
    {
        item = targetItem;
        item.transform.DOLocalMove(pos, 0.3f).SetEase(Ease.OutSine);
    }

    public bool IsTrue()
    {
        return item.id == id;
    }
}
