using UnityEngine;

/// <summary>
/// Mock for compilation S2D files
/// </summary>
public class S2DManager : MonoBehaviour {

}
