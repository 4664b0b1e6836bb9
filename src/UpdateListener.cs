/*
 * Invokes the onUpdate event every frame with null data, only when it has inspector-assigned
 * listeners; listeners added at runtime are not counted.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UpdateListener : MonoBehaviour {
	[Space( 5 )]
	public EventTrigger.TriggerEvent onUpdate = new EventTrigger.TriggerEvent();

	void Update() {
        if( onUpdate.GetPersistentEventCount() > 0 ) {
            onUpdate.Invoke( null );
        }
	}

}
