/*
 * Accepts UI raycasts at any point only while blockRaycasts is set.
 */
using UnityEngine;

public class RaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
	public bool blockRaycasts;

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return this.blockRaycasts;
	}
}
