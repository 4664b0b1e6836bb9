/*
 * Turns pointer events on the grid into moves for Puzzle019_030. Pointer down selects the cell of
 * a head item under the touch, dragging asks the puzzle to step into a neighbouring cell, and
 * pointer up clears the selection. Points are converted into cellsParentRect's local space, the
 * space the cells' positions use.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


public class GridTouchController019_030 : Element, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Puzzle019_030 puzzleController;
    public RectTransform cellsParentRect;

    public Vector2 GetTouchPoint(PointerEventData eventData)
    {
        Vector2 result;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(cellsParentRect, eventData.position, eventData.pressEventCamera, out result);

        return result;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Cell019_030 firstTouch = puzzleController.FindCellFromTouch(GetTouchPoint(eventData));
        if (firstTouch)
        {
            puzzleController.curentCell = firstTouch;
            SFXManager.Inst.PlayGameSimpleHit();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        puzzleController.curentCell = null;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Drags that started off any head item, or after a solve cleared curentCell, do nothing.
        if (puzzleController.curentCell)
        {
            puzzleController.Check(GetTouchPoint(eventData));
        }
    }
}
