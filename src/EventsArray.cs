/*
 * Runs OnAction on each listed Events component, skipping their actionDelay, either now or after a
 * given delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventsArray : MonoBehaviour {

	public List<Events> eventsArray;

	public void OnAction() {		
		foreach ( var item in eventsArray ) {			
			item.OnAction();
		}
	}

	public void DelayedAction(float delay) {
		Invoke("OnAction", delay );	
	}

}
