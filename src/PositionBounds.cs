/*
 * Each frame, clamps this element's anchored position into the bounds rect, measured as an offset
 * from bounds.anchoredPosition. Nothing happens while bounds is unset.
 */
using UnityEngine;

public class PositionBounds : Touchable {

    public RectTransform bounds;

    public void SetBounds(RectTransform rectTransform)
    {
        bounds = rectTransform;
    }   

	void Update () {

        if(bounds)
        {
            // Both positions are treated as anchored in the same space. The offset from bounds is
            // clamped to r, which spans xMin..xMax and yMin..yMax around the pivot of bounds.
            Vector2 localpos = rect.anchoredPosition;
            localpos -= bounds.anchoredPosition;
            var r = bounds.rect;
            localpos.x = Mathf.Clamp(localpos.x, r.x, r.xMax);
            localpos.y = Mathf.Clamp(localpos.y, r.y, r.yMax);
            localpos += bounds.anchoredPosition;
            rect.anchoredPosition = localpos;
        }
    }
}
