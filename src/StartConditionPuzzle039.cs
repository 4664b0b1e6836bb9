/*
 * Saves and restores a layout of Puzzle039. ParseStartCondition, run from the context menu,
 * records cell items, rotations rounded to 90 degrees, step positions and item offsets;
 * SetStartCondition, called from Puzzle039.Start, writes them back. Shaft 0 uses itemsPositions0
 * and every other shaft uses itemsPositions1, so the arrays must match the puzzle's current
 * counts.
 */
using UnityEngine;

public class StartConditionPuzzle039 : Element
{
    public Puzzle039 puzzle;

    public int lastUsedShaftIndex;
    public Vector3[] curRotations;
    public int[] curRotationsPos;

    public Vector2[] itemsPositions0;
    public Vector2[] itemsPositions1;

    [SerializeField]
    public Item039[] cellsItems;
    public Vector3[] cellsItemsRotations;

    [ContextMenu("SetStartCondition")]
    public void SetStartCondition()
    {
        int cellsCount = puzzle.cells.Length;
        int shaftsCount = puzzle.shafts.Length;

        for (int i = 0; i < cellsCount; i++)
        {
            puzzle.cells[i].item = cellsItems[i];
        }

        for (int i = 0; i < shaftsCount; i++)
        {
            puzzle.shafts[i].transform.localEulerAngles = curRotations[i];
            puzzle.shafts[i].curRotationPos = curRotationsPos[i];
            puzzle.shafts[i].itemsPositions = i == 0 ? itemsPositions0 : itemsPositions1;
        }

        // The shaft that is not last used is updated first, so any item sitting in cells of both
        // shafts ends up parented to the last-used shaft.
        int lastIndex = lastUsedShaftIndex == 1 ? 0 : 1;
        puzzle.shafts[lastIndex].UpdateChildren(true);
        puzzle.shafts[lastUsedShaftIndex].UpdateChildren(true);

        for (int j = 0; j < cellsCount; j++)
        {
            puzzle.cells[j].item.transform.localEulerAngles = cellsItemsRotations[j];
        }
    }

    [ContextMenu("ParseStartCondition")]
    public void ParseStartCondition()
    {
        // Reallocates every array to the puzzle's current cell and shaft counts before it fills
        // them.
        Reset();

        int cellsCount = puzzle.cells.Length;
        int shaftsCount = puzzle.shafts.Length;

        // The shaft with more child transforms counts as last used; on a tie, shaft 1 is chosen.
        lastUsedShaftIndex = puzzle.shafts[0].transform.childCount > puzzle.shafts[1].transform.childCount ? 0 : 1;

        cellsItems = new Item039[cellsCount];
        for (int i = 0; i < cellsCount; i++)
        {
            cellsItems[i] = puzzle.cells[i].item;
            // For example, a z angle of 268.7 rounds to 3, which gives 270.
            cellsItemsRotations[i] = new Vector3(0, 0, Mathf.RoundToInt(puzzle.cells[i].item.transform.localEulerAngles.z / 90) * 90);
        }

        for (int i = 0; i < shaftsCount; i++)
        {
            curRotations[i] = new Vector3(0, 0, Mathf.RoundToInt(puzzle.shafts[i].transform.localEulerAngles.z / 90) * 90);
            curRotationsPos[i] = puzzle.shafts[i].curRotationPos;
            if (i == 0)
            {
                itemsPositions0 = puzzle.shafts[i].itemsPositions;
            }
            else
            {
                itemsPositions1 = puzzle.shafts[i].itemsPositions;
            }
        }
    }

    private void Reset()
    {
        int cellsCount = puzzle.cells.Length;
        int shaftsCount = puzzle.shafts.Length;

        curRotations = new Vector3[shaftsCount];
        curRotationsPos = new int[shaftsCount];
        itemsPositions0 = new Vector2[cellsCount];
        itemsPositions1 = new Vector2[cellsCount];

        cellsItems = new Item039[cellsCount];
        cellsItemsRotations = new Vector3[cellsCount];
    }
}
