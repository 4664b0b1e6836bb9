/*
 * Maps a swipe angle to one of two UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class Swipe2SidesListener : SwipeBaseListener {

    [Tooltip("for ignore perpendicular swipes")]
    public bool accurate;

    public UnityEvent side1Event;
    public UnityEvent side2Event;

    public override void OnSwipe(float angle)
    {
        if(accurate)
        {
            // In accurate mode, side1 needs the angle within 45 degrees of 270 and side2 within 45
            // degrees of 90. Any other angle, including the exact bounds, fires nothing.
            if (angle > 225 && angle < 315)
                side1Event.Invoke();
            else if(angle > 45 && angle < 135)
                side2Event.Invoke();
        }
        else
        {
            // Otherwise, 180..360 fires side1 and everything below 180 fires side2.
            if (angle >= 180)
                side1Event.Invoke();
            else
                side2Event.Invoke();
        }
    }
}
