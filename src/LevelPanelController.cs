/*
 * Holds a single inspector reference to a container transform.
 */
using UnityEngine;

public class LevelPanelController : MonoBehaviour
{
    public Transform levelContainer;
}
