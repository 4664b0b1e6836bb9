/*
 * Detects a shake by comparing each FixedUpdate accelerometer sample with a low-pass filtered
 * average. It fires onAction when any axis differs from that average by at least requiredShake *
 * requiredShakeMultiplier. After firing, the component either disables itself or ignores shakes
 * for lockDelay seconds. Off mobile, holding Left Control and T triggers the same action.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShakeListener : MonoBehaviour {

    bool locked;

    public float requiredShake = 2.0f;
    public float lowPassKernelWidthInSeconds = 1.0f;
    private float LowPassFilterFactor;
    public bool disableOnAction = true;
    float lockDelay = 0.5f;
    float accelerometerUpdateInterval = 1 / 30.0f;

    Vector3 lowPassValue = Vector3.zero;
    Vector3 acc;
    Vector3 deltaAcc;

    float requiredShakeMultiplier = 0.5f;

    [Space(5)]
    public EventTrigger.TriggerEvent onAction = new EventTrigger.TriggerEvent();

    void Awake() {
        // With the defaults, 1/30 divided by 1 second gives about 0.033, so each sample moves the
        // average about 3% of the way. lowPassKernelWidthInSeconds is read only here, so changing
        // it after Awake has no effect.
        LowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
    }

    Vector3 LowPassFilter(Vector3 newSample)
    {
        lowPassValue = Vector3.Lerp(lowPassValue, newSample, LowPassFilterFactor);
        return lowPassValue;
    }

    void FixedUpdate()
    {
        if (!Const.isMobile)
        {
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.T))
            {
                OnAction();
            }
        }

        acc = Input.acceleration;
        // The difference from the smoothed value removes steady gravity and slow tilts, leaving
        // only sudden changes.
        deltaAcc = acc - LowPassFilter(acc);

        // With the defaults, the threshold is 2.0 * 0.5 = 1.0 in the units of Input.acceleration;
        // at most one axis test fires per step.
        if (Mathf.Abs(deltaAcc.x) >= requiredShake * requiredShakeMultiplier)
        {
            OnAction();
        }
        else if (Mathf.Abs(deltaAcc.y) >= requiredShake * requiredShakeMultiplier)
        {
            OnAction();
        }
        else if (Mathf.Abs(deltaAcc.z) >= requiredShake * requiredShakeMultiplier)
        {
            OnAction();
        }
    }

    void OnAction()
    {
        // While locked, further shakes are dropped until Unlock runs lockDelay seconds later.
        if (locked) return;

        locked = true;
        Log.log("[ShakeListener] OnAction");

        onAction.Invoke(null);

        if (disableOnAction)
            enabled = false;
        else
        {
            locked = true;
            Invoke("Unlock", lockDelay);
        }
    }

    void Unlock()
    {
        locked = false;
    }
}
