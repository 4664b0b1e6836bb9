/*
 * Passes a scene's shown and hidden events to the scene manager, keyed by the scene's runtime
 * type.
 */
using UnityEngine;

public class SceneEventsListener : MonoBehaviour
{
	public void OnSceneHided(Norvaren.Scene scene)
	{
		Managers.SceneManager.Inst.OnSceneHided(scene.GetType());
	}

	public void OnSceneShowed(Norvaren.Scene scene)
	{
        Managers.SceneManager.Inst.OnSceneShowed(scene.GetType());
	}
}
