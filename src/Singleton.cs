/*
 * Lazily gives one component of type T, found on or added to a game object by name; by default
 * that object is the shared "_Instances" object, which is cached. The object is kept across scene
 * loads, and the instance is cached in a static field for each T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static string instanceObjectName = "_Instances";

	public static T Inst { 
		get { return getInstance(); }
	}

	public static T getInstance() {
		return getInstance(instanceObjectName);
	}
	
	public static T getInstance(string objectName)
	{
		if (instance == null)
		{
			instance = createInstance(objectName);
		}
		return instance;
	}
	
	private static T createInstance(string objectName)
	{
		// Once any instance has run OnDestroy, no new instance is created and callers get null.
		if( applicationIsQuitting )
		{
			Debug.LogWarning("[Singleton] Instance '" + typeof(T) + "' already destroyed on application quit. Won't create again - returning null.");
			return null;
		}
		bool isMainObject = objectName == instanceObjectName;
		// Only the default name uses the cached object; other names are looked up with
		// GameObject.Find on every creation.
		GameObject newObj = isMainObject && instanceObject != null ? instanceObject : GameObject.Find(objectName);
		if (newObj == null)
		{
			newObj = new GameObject(objectName);
			if(isMainObject)
				instanceObject = newObj;
		}
		GameObject.DontDestroyOnLoad(newObj);
		
		T component = newObj.GetComponent<T>();
		if (component == null)
			component = newObj.AddComponent<T>();
		
		return component;
	}
	
	private static GameObject instanceObject = null;
	private static bool applicationIsQuitting = false;
	
	public void OnDestroy()
	{
		applicationIsQuitting = true;
	}
	
	private static T instance;
}
