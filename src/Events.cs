/*
 * Runs a UnityEvent, either at once or after a delay. It can also forward the call to other Events
 * components stored by id in eventsComponents. Every delayed path uses Invoke with the method name
 * "OnAction", so renaming OnAction would quietly stop all delayed calls.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class Events : MonoBehaviour {

	[System.Serializable]
	public class EventsDictionary : SerializableDictionary<string, Events> {}

	public float actionDelay;
	public string id;

	[Space(5)]
	public UnityEvent events = new UnityEvent ();
	[HideInInspector][SerializeField] public EventsDictionary eventsComponents = new EventsDictionary ();

	/// <summary>
	/// Each entry runs its own Action, so each one applies its own actionDelay.
	/// </summary>
	public void ActionAll() {		
		foreach (var item in eventsComponents.Values) {
			item.Action ();
		}
	}

	public void ActionById ( string id ) {

		// In this branch the dictionary is never looked up. The events that run are this
		// component's own.
		if (eventsComponents.Count == 1) {
			// Если всего один элемент - выполним событие при совпадении ID
			if (this.id == id) {				
				Action ();
			}
		} else {
			// An unknown id logs an error and runs nothing.
			if ( !eventsComponents.ContainsKey ( id ) ) {
				Debug.LogError ( string.Format ( "[Events] key '{0}' is does't exists! \n Events count: {1}", id, eventsComponents.Count ) );
				return;
			}

			eventsComponents [ id ].Action ();
		}
	}

	/// <summary>
	/// Both delayed methods go straight to OnAction after the given delay and ignore actionDelay.
	/// </summary>
	public void ActionDelayed(float delay) {
		Invoke ( "OnAction", delay );
	}

	public void DelayedAction(float delay) {
		Invoke("OnAction", delay );	
	}

	[ContextMenu("Action")]
	public void Action() {
		// A zero or negative actionDelay runs the events at once.
		if (actionDelay > 0) {
			Invoke("OnAction", actionDelay );	
			return;
		}

		OnAction();		
	}

	[ContextMenu("OnAction")]
	public void OnAction() {
		events.Invoke ();
	}

}
