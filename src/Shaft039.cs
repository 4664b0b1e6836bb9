/*
 * A rotating shaft that carries its cells' items with it. Turn advances curRotationPos modulo
 * rotationsStepsCount, moves items between cells and rotates the stored positions to match. It
 * then snaps instantly when forced, or plays one step of a reusable relative tween whose OnPlay
 * moves the items and whose step end calls OnTurnEnd.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Shaft039 : Element, ICheck
{
    [Tooltip("Rotate direction")]
    public bool rotateLeft;
    [Tooltip("make full rotation by this step count")]
    public int rotationsStepsCount;
    [Space]
    public Cell039[] cells;

    public UnityAction<Shaft039> OnTurnBegin;
    public UnityAction<Shaft039> OnTurnEnd;

    private Tween turnTween;

    [HideInInspector]
    public int curRotationPos;

    private Vector3 rotateVector3;
    private int shiftItemsCount;

    [HideInInspector]
    public Vector2[] itemsPositions;

    private Item039[] tmpItems;
    private void Awake()
    {
        tmpItems = new Item039[cells.Length];
        itemsPositions = new Vector2[cells.Length];
        for (int i = 0; i < this.itemsPositions.Length; i++)
        {
            // These are offsets of each cell from the shaft, and they become the items' local
            // positions once the items are parented to the shaft.
            itemsPositions[i] = cells[i].pos - this.pos;
        }

        shiftItemsCount = 0;
        // A 4-step shaft moves items one cell per turn and a 2-step shaft moves them two cells.
        // Any other count gives 0, so the items stay in place. Rotating left negates the shift.
        if (rotationsStepsCount == 4) shiftItemsCount = 1;
        else if (rotationsStepsCount == 2) shiftItemsCount = 2;
        if (rotateLeft) shiftItemsCount *= -1;

        // For example, 4 steps turning right gives -90 degrees per turn, and rotateLeft makes it
        // +90.
        rotateVector3 = new Vector3(0, 0, -360f * (rotateLeft ? -1 : 1) / rotationsStepsCount);

        // Incremental infinite loops that pause at each step end make every Play advance exactly
        // one step from where the last one stopped.
        turnTween = transform.DOLocalRotate(rotateVector3, 0.35f, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Incremental)
        .OnStepComplete(() => {
            turnTween.Pause();
            OnTurnEnd(this);
        })
        .OnPlay(() => {
            UpdateChildren(false);
        }).Pause();
    }

    public void UpdateChildren(bool forced)
    {
        for (int i = 0; i < cells.Length; i++)
        {
            Cell039 cell = cells[i];
            PushItem(cell.item);
            if (forced)
            {
                // Forced mode snaps items into place; otherwise only items more than one unit away
                // slide there over 0.5 seconds.
                cell.item.pos = itemsPositions[i];
            }
            else if (Vector2.Distance(cell.item.pos, itemsPositions[i]) > 1)
            {
                cell.item.transform.DOLocalMove(itemsPositions[i], .5f);
            }
        }
    }

    public void PushItem(Element item)
    {
        item.transform.SetParent(this.transform);
        item.transform.localScale = Vector3.one;
    }

    public void Turn(bool forced = false)
    {
        curRotationPos++;
        if (curRotationPos == rotationsStepsCount) curRotationPos = 0;

        this.ShiftItemsInCells(shiftItemsCount);
        this.itemsPositions = this.itemsPositions.ShiftVectorArray(shiftItemsCount);

        if (forced)
        {
            this.UpdateChildren(true);
            this.transform.Rotate(this.rotateVector3);
        }
        else
        {
            turnTween.Play();
            OnTurnBegin(this);
        }
    }

    private void ShiftItemsInCells(int shift)
    {
        int curCellsCount = cells.Length;
        for (int i = 0; i < curCellsCount; i++)
        {
            tmpItems[i] = cells[i].item;
        }

        for (int i = 0; i < curCellsCount; i++)
        {
            int index = i + shift;
            if (index >= curCellsCount)
            {
                index -= curCellsCount;
            }
            else if (index < 0)
            {
                index += curCellsCount;
            }
            // With 4 cells and shift 1, the item in cell 3 goes to cell 0 (3+1-4); the wrap
            // handles a shift of at most one full cell count.
            cells[index].item = tmpItems[i];
        }
    }

    public bool IsTrue()
    {
        return curRotationPos == 0;
    }
}
