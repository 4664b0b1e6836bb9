using UnityEngine.EventSystems;

/// <summary>
/// Called by DragObject on the object it is dropped on.
/// </summary>
public interface IDropObjectHandler
{
	void OnDropObject(PointerEventData eventData);
}
