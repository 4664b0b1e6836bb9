/// <summary>
/// Rotates the items of its cells by shift places. It copies each cell's item into a reused buffer,
/// shifts the buffer with ShiftArray and pushes the results back to the cells in order.
/// </summary>
public class Shaft036 : Element
{
    public int shift;
    public Cell036[] cells;

    private object[] shiftItemsArray;
    public void Turn()
    {
        if (shiftItemsArray == null)
        {
            shiftItemsArray = new object[this.cells.Length];
        }
        for (int i = 0; i < cells.Length; i++)
        {
            shiftItemsArray[i] = cells[i].item;
        }

        shiftItemsArray = shiftItemsArray.ShiftArray(shift);

        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].PushItem((Item036)shiftItemsArray[i]);
        }
    }
}
