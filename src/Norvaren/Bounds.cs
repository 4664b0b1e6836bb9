/*
 * Clamps a point into this element's rect, measured around its anchored position, or its world
 * position when worldSpace is set.
 */
using UnityEngine;

namespace Norvaren
{
	public class Bounds : Element
	{
		public Vector2 ClampPos(Vector2 pos, bool worldSpace = false)
		{
			Vector2 rectPos = worldSpace ? transform.position : (Vector3)rect.anchoredPosition;
			Rect rectBounds = rect.rect;

			if (worldSpace)
			{
				// In world space the rect extents are scaled by 1/100 before clamping.
				rectBounds.x      /= 100;
				rectBounds.y      /= 100;
				rectBounds.width  /= 100;
				rectBounds.height /= 100;
			}

			pos -= rectPos;
			// With rect -50..50 on x and a zero offset, x = 80 becomes 50.
			pos.x = Mathf.Clamp(pos.x, rectBounds.x, rectBounds.x + rectBounds.width);
			pos.y = Mathf.Clamp(pos.y, rectBounds.y, rectBounds.y + rectBounds.height);
			pos += rectPos;

			return pos;
		}
	}
}
