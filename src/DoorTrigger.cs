/*
 * A door hotspot that fires onAction from a tap, or from the EntityListener once SetKey has given
 * it a key entity. Enable turns on raycasts so the image can receive taps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(UnityEngine.UI.Image))]
[RequireComponent(typeof(EntityListener))]
public class DoorTrigger : Element, IPointerDownHandler {

	[HideInInspector]
	public EntityListener entityListener;

	public CallbackAction onAction;

	public void Enable()
	{
		image.raycastTarget = true;
	}

	private void OnAction()
	{
		onAction.Invoke ();
	}

	public void SetKey(Entity key)
	{
		entityListener.enabled = true;
		entityListener.targetEntity = key;
		entityListener.onAction.AddListener (OnAction);
	}

	public void OnPointerDown(PointerEventData eventData) {
		// Once SetKey has enabled the listener, taps are ignored and opening comes only through
		// the listener's onAction.
		if (!entityListener.enabled)
		{
			OnAction ();
		}
	}
}
