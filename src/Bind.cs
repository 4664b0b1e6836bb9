/*
 * Makes this rect follow targetRect's position, rotation and scale each frame, and can also copy
 * its active state. Awake records both rects' starting values and their offsets. When percent is
 * exactly 1, Update keeps that starting offset. For any other percent, it adds that fraction of
 * the target's change since Awake to this rect's own start value.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Bind : Element
{
	#region Vars
	[Space(5)]		public RectTransform targetRect;

	/// <summary>
	/// When set, this object's active state is copied from the target's each frame.
	/// </summary>
	[Space(5)]		public bool active;
	public bool enable;

	[Space(5)]
	public bool bindPosition;
	public bool bindRotation;
	public bool bindScale;

	Vector2 startPosition;
	float startRotation;
	Vector3 startScale;

	Vector2 targetStartPosition;
	float targetStartRotation;
	Vector3 targetStartScale;

	Vector2 deltaPosition;
	float deltaRotation;
	Vector3 deltaScale;

	[Space(5)]
	public bool relative = true;
	/// <summary>
	/// bindX and bindY limit position and scale to chosen axes. Rotation only ever binds z.
	/// </summary>
	public bool bindX = true, bindY = true;
	[Space(5)]
	public float percent = 1.0f;
	#endregion

	#region Methods
	/// <summary>
	/// With no targetRect, nothing is captured and Update returns at once.
	/// </summary>
	public void Awake()
	{
		if (targetRect)
		{
			startPosition	 = rect.anchoredPosition;
			startRotation	 = rect.localRotation.eulerAngles.z;
			startScale		 = rect.localScale;

			targetStartPosition = targetRect.anchoredPosition;
			targetStartRotation = targetRect.localRotation.eulerAngles.z;
			targetStartScale    = targetRect.localScale;
			
            deltaPosition = rect.anchoredPosition - targetRect.anchoredPosition;
			// The rotation offset is taken from world rotations, unlike startRotation, which is
			// local.
			deltaRotation = rect.rotation.eulerAngles.z - targetRect.rotation.eulerAngles.z;
			deltaScale = rect.localScale - targetRect.localScale;
		}
	}

	public void Update()
	{
		if (!targetRect)
			return;

		if (active && rect.gameObject.activeSelf != targetRect.gameObject.activeSelf)
			rect.gameObject.SetActive(targetRect.gameObject.activeSelf);

		if (bindPosition)
		{
			var pos = rect.anchoredPosition;
			// Exact float equality picks offset mode. Any other value, 0.999 included, takes the
			// proportional branch.
			if (percent == 1)
			{
				if (bindX) pos.x = targetRect.anchoredPosition.x + deltaPosition.x;
				if (bindY) pos.y = targetRect.anchoredPosition.y + deltaPosition.y;
			}
			else
			{
				// For example, start x 10, target start 0, target now 20 and percent 0.5 give 10 +
				// 20 × 0.5 = 20.
				if (bindX) pos.x = startPosition.x + (targetRect.anchoredPosition.x - targetStartPosition.x) * percent;
				if (bindY) pos.y = startPosition.y + (targetRect.anchoredPosition.y - targetStartPosition.y) * percent;
			}
			rect.anchoredPosition = pos;
		}

		if (bindRotation)
		{
			var eulerAngles = rect.localRotation.eulerAngles;
			var angle = targetRect.rotation.eulerAngles.z;
			if (percent == 1)
			{
				eulerAngles.z = angle + deltaRotation;
			}
			else
			{
				eulerAngles.z = startRotation + (angle - targetStartRotation) * percent;
			}
			var q = rect.rotation;
			q.eulerAngles = eulerAngles;
			rect.rotation = q;
		}

		if (bindScale)
		{
			var scale = rect.localScale;
			if (percent == 1)
			{
				if (bindX) scale.x = targetRect.localScale.x + deltaScale.x;
				if (bindY) scale.y = targetRect.localScale.y + deltaScale.y;
			}
			else
			{
				if (bindX) scale.x = startScale.x + (targetRect.localScale.x - targetStartScale.x) * percent;
				if (bindY) scale.y = startScale.y + (targetRect.localScale.y - targetStartScale.y) * percent;
			}
			rect.localScale = scale;
		}
	}
	#endregion
}
