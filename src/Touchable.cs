/*
 * Filters UI raycasts for this object. Nothing hits while touchable is false. Otherwise a set
 * touchRegion rectangle decides first, then, if enabled, the object's Collider2D, and if neither
 * is set every point counts. Setting touchable also sets the graphic's raycastTarget so both stay
 * in step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[DisallowMultipleComponent]
public class Touchable : Element, ICanvasRaycastFilter
{
	#region Vars
	[HideInInspector][SerializeField]
	bool _touchable = true;

	public bool touchCollider = false;
	public RectTransform touchRegion;
	#endregion

	#region Properties
	public bool touchable
	{
		get { return _touchable; }
		set
		{
			_touchable = value;
			if (adapter.graphic)
				adapter.graphic.raycastTarget = value;
		}
	}
	#endregion

	#region Methods
	public void EnableTouch()
	{
		touchable = true;
	}

	public void DisableTouch()
	{
		touchable = false;
	}
	#endregion

	#region Interfaces
	/// <summary>
	/// Unity's UI raycaster calls this to ask whether a screen point sp counts as a hit.
	/// </summary>
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		if (touchable)
		{
			if (touchRegion)
			{
				// touchRegion may be another rect, which makes the hit area differ from this
				// graphic's own shape.
				return RectTransformUtility.RectangleContainsScreenPoint(touchRegion, sp, eventCamera);
			}
			else if (touchCollider)
			{
				var worldPoint = Vector3.zero;
				// touchCollider requires a Collider2D on this object; the point tested is in world
				// space.
				var success = RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, sp, eventCamera, out worldPoint);
				if (success)
					success = GetComponent<Collider2D>().OverlapPoint(worldPoint);
				return success;
			}
			else
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
