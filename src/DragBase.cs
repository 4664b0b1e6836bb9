/*
 * Holds the shared dragging flag. Pausing the application breaks off any drag.
 */
using UnityEngine;

public abstract class DragBase : Element, IDragBreakDragging
{
    protected bool dragging;

    public abstract void BreakDragging();

    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            BreakDragging();
        }
    }
}
