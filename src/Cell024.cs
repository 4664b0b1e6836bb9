/*
 * Grid cell that remembers its Awake-time item. Reset puts that item back, clears its nesting and
 * tweens it home.
 */
using UnityEngine;
using DG.Tweening;

public class Cell024 : Element
{
    public Cell024[] nearCells;
    public Item024 item;
    Item024 startItem;

    void Awake()
    {
        startItem = item;
    }

    public void Reset()
    {
        item = startItem;
        if (item)
        {
            item.Reset();
            item.cell = this;
            item.transform.DOLocalMove(pos, 0.2f).SetEase(Ease.OutSine);
        }
    }
}
