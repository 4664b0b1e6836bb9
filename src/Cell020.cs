/*
 * Board cell holding one Item020. Push takes a new item and tweens it to this cell's position,
 * then calls onPushed when it arrives.
 */
using DG.Tweening;

public class Cell020 : Element
{
    public Cell020[] nearCells;
    public Item020 item;

    public Item020 startItem;
    public Item020 trueItem;

    public CallbackAction onPushed;

    void Awake()
    {
        item = startItem;
        item.pos = pos;
    }

    public bool IsTrue()
    {
        return item == trueItem;
    }

    public void Push(Item020 targetItem)
    {
        item = targetItem;
        // The "Item039" id lets Puzzle020 see whether any push is still animating.
        item.rect.DOAnchorPos(pos, 0.3f).SetEase(Ease.InOutSine).SetId("Item039").OnComplete(() => {
            onPushed();
        });
    }
}
