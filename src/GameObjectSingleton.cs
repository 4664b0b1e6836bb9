using UnityEngine;

/// <summary>
/// This is a base for MonoBehaviour classes that need to behave like singletons. It ensures that only one instance of a component is created
/// on a persistent game object in the Scene.
/// </summary>
/// <typeparam name="T">The class type of the sub-classing singleton that should be created.</typeparam>
public class GameObjectSingleton<T> : MonoBehaviour where T : MonoBehaviour
{

    /// <summary>
    /// Static fields exist once per closed type T, so each singleton type keeps its own cache and
    /// flag.
    /// </summary>
    private static GameObject instanceObject;

    public static string instanceObjectName = "_Instances";

    private static bool applicationIsQuitting;

    private static T instance;

    public static T Inst
    {
        get
        {
            return getInstance();
        }
    }

    public static T getInstance()
    {
        var ins = instance;
        // Casting to object skips Unity's overloaded ==, so a destroyed component still counts as
        // set and is returned rather than re-created.
        if ((object)ins == null)
        {
            ins = createInstance(instanceObjectName);
            instance = ins;
        }

        return ins;
    }

    public static T getInstance(string objectName)
    {
        var ins = instance;
        if ((object)ins == null)
        {
            ins = createInstance(objectName);
            instance = ins;
        }

        return ins;
    }

    private static T createInstance(string objectName)
    {
        // Don't re-create the instance after it has been destroyed on applicationQuit
        if (applicationIsQuitting)
        {
            Debug.LogWarning("[Singleton] Instance '" + typeof(T) + "' already destroyed on application quit." + " Won't create again - returning null.");
            return null;
        }

        // Try to find the instance game object or create it if it doesn't exist yet
        bool isManagerInstance = objectName == instanceObjectName;
        // Only the default name uses the cached object; other names are looked up by
        // GameObject.Find on every call.
        var instanceObject = isManagerInstance && GameObjectSingleton<T>.instanceObject != null ? GameObjectSingleton<T>.instanceObject : GameObject.Find(objectName);
        if (!instanceObject)
        {
            instanceObject = new GameObject(objectName);
            if (isManagerInstance)
            {
                GameObjectSingleton<T>.instanceObject = instanceObject;
            }
        }

        DontDestroyOnLoad(instanceObject);

        // add a singleton component if the object doesn't have one already
        T componentInstance = instanceObject.GetComponent<T>();
        if ((object)componentInstance == null)
        {
            componentInstance = instanceObject.AddComponent<T>();
        }

        return componentInstance;
    }

    public void OnDestroy()
    {
        // Any destroyed instance sets this, not only quitting; after that createInstance returns
        // null for this T.
        applicationIsQuitting = true;
    }
}
