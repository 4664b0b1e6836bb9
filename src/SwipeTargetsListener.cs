/*
 * Fires the event paired with the first entry in angles that lies within angleRange degrees of the
 * swipe angle. The events array needs at least as many entries as angles.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwipeTargetsListener : SwipeBaseListener
{
    [Tooltip("Leave '0' for auto")]
    public float angleRange = 0;   
    public float[] angles;
    public UnityEvent[] events;

    public void Awake()
    {
        // The automatic range is half a sector: four angles give 360 / 4 / 2 = 45 degrees on each
        // side.
        if (angleRange == 0)
            angleRange = 360.0f / angles.Length / 2;
    }

    public sealed override void OnSwipe(float angle)
    {
        for (int i = 0; i < angles.Length; i++)
        {
            float delta = Mathf.Abs(Mathf.DeltaAngle(angle, angles[i]));
            // Where ranges overlap, the lower index wins because of the break.
            if(delta <= angleRange)
            {
                events[i].Invoke();
                break;
            }
        }
    }
}
