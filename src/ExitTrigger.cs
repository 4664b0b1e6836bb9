/*
 * Fires onAction on any pointer press; OnAction is public, so it can also be called directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class ExitTrigger : Element, IPointerDownHandler {

	public CallbackAction onAction;

	public void OnAction()
	{
		onAction.Invoke ();
	}

	public void OnPointerDown(PointerEventData eventData) {
		OnAction ();
	}
}
