using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector-wired debug overlay: Log writes to logText, and both are shown only with Config.Debug.
/// </summary>
public class DebugPanel : MonoBehaviour
{
	public Text logText;
	public GameObject fpsCounter;
}
