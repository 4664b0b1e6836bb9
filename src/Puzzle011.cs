/*
 * A hold-to-charge puzzle. While the button is held, Update raises power toward 1 at
 * powerMultiplier per second and mirrors it on the indicator and the button. A release below 0.1
 * clears the charge; otherwise the drum and button act with that power, and the drum's completion
 * runs the condition check. A failed check makes the button touchable again, and the next press
 * first resets power, the indicator and the drum.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Puzzle011 : ConditionBase
{
    public Indicator011 indicator;
    public Button011 button;
    public Drum011 drum;

    public float powerMultiplier;
    public float actionDuration;

    float power;
    bool isPressed;
    bool toReset;

    void Awake()
    {
        button.onPress = OnButtonPress;
        button.onCancel = OnButtonCancel;

        drum.onActionComplete = OnActionComplete;
    }

    void Action()
    {
        drum.Action(power, actionDuration);
        button.Action(actionDuration);
    }

    void Reset()
    {
        toReset = false;

        power = 0f;
        indicator.Reset();
        drum.Reset();
    }
    void Update()
    {
        if (isPressed && power < 1f)
        {
            power += Time.deltaTime * powerMultiplier;
            if (power > 1f)
            {
                power = 1f;
            }
            indicator.SetValue(power);
            button.SetValue(power);
        }
    }

    public void OnActionComplete()
    {
        CheckCondition();
    }

    public void OnButtonPress()
    {
        if (toReset)
        {
            toReset = false;
            Reset();
        }

        isPressed = true;
        // Touch stays off through the charge and the action; a short release or a failed check
        // restores it.
        button.touchable = false;
    }

    public void OnButtonCancel()
    {
        // Example: a release at 0.05 only clears the charge, while a release at 0.5 fires Action
        // and marks a reset for the next press.
        if (power < 0.1f)
        {
            isPressed = false;
            button.touchable = true;
            power = 0;
            indicator.SetValue(power);
            button.SetValue(power);
        }
        else if (isPressed)
        {
            isPressed = false;
            toReset = true;
            Action();
        }
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = drum.IsTrue();

        if (!isTrue)
        {
            button.touchable = true;
        }

        return isTrue;
    }

}
