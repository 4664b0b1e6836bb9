/*
 * Shows the mix of the colors held by two cells and reports whether that mix equals trueColor.
 * Refresh must run after the cell contents change; Puzzle041 calls it on every push. IsTrue reads
 * the colorId cached by the last Refresh, not the live cells.
 */
using UnityEngine;

public class Indicator041 : Element, ICheck
{
    public Cell041 cell1;
    public Cell041 cell2;

    [Space]
    public int trueColor;

    [Space]
    public Sprite[] colors;

    private int colorId;

    public void Refresh()
    {
        colorId = GetColorId();
        // Sprite index is colorId-1; an undefined mix returns 0 and leaves the sprite as it is.
        if (colorId > 0)
            image.sprite = colors[colorId - 1];
    }

    /// <summary>
    /// Ids 1 to 4 are base colors. An empty cell (0) paired with c, or two cells of c, gives c. Two
    /// different base colors give 5 to 10; for example, 2 and 4 give 9 in either cell order.
    /// </summary>
    private int GetColorId()
    {
        if (isColorsEquals(0, 1)) return 1;
        if (isColorsEquals(0, 2)) return 2;
        if (isColorsEquals(0, 3)) return 3;
        if (isColorsEquals(0, 4)) return 4;
        if (isColorsEquals(1, 1)) return 1;
        if (isColorsEquals(2, 2)) return 2;
        if (isColorsEquals(3, 3)) return 3;
        if (isColorsEquals(4, 4)) return 4;
        if (isColorsEquals(1, 2)) return 5;
        if (isColorsEquals(1, 3)) return 6;
        if (isColorsEquals(1, 4)) return 7;
        if (isColorsEquals(2, 3)) return 8;
        if (isColorsEquals(2, 4)) return 9;
        if (isColorsEquals(3, 4)) return 10;

        // Reached when both cells are empty or a color id lies outside 1 to 4.
        Debug.LogError(string.Format("Indicator041: Color is not defined!\n Cell_1: {0} | Cell_2: {1}", cell1.itemColorId, cell2.itemColorId));
        return 0;
    }

    private bool isColorsEquals(int colorId1, int colorId2)
    {
        if (cell1.itemColorId == colorId1 && cell2.itemColorId == colorId2) return true;
        if (cell1.itemColorId == colorId2 && cell2.itemColorId == colorId1) return true;
        return false;
    }

    public bool IsTrue()
    {
        return this.colorId == trueColor;
    }
}
