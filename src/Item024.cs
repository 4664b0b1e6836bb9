/*
 * Pushable box on a four-direction grid that can nest. A smaller item may enter a larger one
 * facing against the move, and its container chain decides whether it drags the container along or
 * steps out. The controlled item is moved with fromRoot true, which recurses into containers with
 * fromRoot false and fires OnAction after a successful root move.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Item024 : Element {

    public Cell024 cell;

    [Space]
    public bool isSolution;
    public bool isControl;

    public int size;
    public int direction;

    [HideInInspector]
    public Item024 container;

    public UnityAction OnAction;

    public void Reset()
    {
        container = null;
    }

    public bool Move(int moveDirection, bool fromRoot)
    {
        bool result = false;
        bool containerResult = false;
        bool containerBlocked = false;
        bool leavesContainer = false;
        Item024 nextBox = null;

        Cell024 nextCell = cell.nearCells[moveDirection];

        if (container)
        {
            bool movesWithContainer = false;
            // If any container in the chain faces a different direction from the move, the whole
            // stack moves together. If every container matches, this item steps out instead.
            for (Item024 item = container; item; item = item.container)
            {
                if (moveDirection != item.direction)
                {
                    movesWithContainer = true;
                    break;
                }
            }

            if (movesWithContainer)
            {
                containerResult = container.Move(moveDirection, false);
                if (containerResult)
                {
                    result = true;
                }
                else
                {
                    containerBlocked = true;
                }
            }
            else
            {
                leavesContainer = true;
            }
        }

        if (!containerBlocked && !result)
        {
            if (nextCell)
            {
                if (nextCell.item == null)
                {
                    result = true;
                }
                else
                {
                    // To enter a box, this item must be smaller and the box must face the reverse
                    // direction; for example, moving 1 needs an occupant facing 3.
                    if (size < nextCell.item.size && nextCell.item.direction == GetReverseDirection(moveDirection))
                    {
                        nextBox = nextCell.item;
                        result = true;
                    }
                }
            }
        }

        if (result)
        {
            if (!containerResult)
            {
                if (leavesContainer)
                {
                    // Stepping out leaves the container as the cell's item, so a cell's item is
                    // the innermost item of its stack.
                    cell.item = container;
                    container = null;
                }
                else
                {
                    cell.item = null;
                }
            }

            if (nextBox)
            {
                container = nextBox;
            }

            // Only the root move writes itself into the new cell, so the innermost item ends up as
            // the cell's item even when its containers moved first.
            if (fromRoot)
            {
                nextCell.item = this;
            }
            
            cell = nextCell;
            transform.DOLocalMove(nextCell.pos, 0.1f).SetEase(Ease.OutSine);
        }

        if (fromRoot && result)
        {
            OnAction();
        }

        return result;
    }

    int GetReverseDirection(int direction)
    {
        // Opposite of a 0–3 direction: 0 and 2 swap, and 1 and 3 swap; for example, 1 gives -1,
        // which wraps to 3.
        int nextDirection = direction - 2;
        if (nextDirection < 0)
        {
            nextDirection += 4;
        }
        return nextDirection;
    }
}
