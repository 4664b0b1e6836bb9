/*
 * An abstract condition. Subclasses implement IsTrueCondition, and CheckCondition fires
 * onTrueAction through the overridable OnConditionTrueAction only when that returns true.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ConditionBase : Element
{
    /// <summary>
    /// Keeps data that was serialized under the name onAction.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("onAction")]
    [Header("[Condition]")]
    public UnityEvent onTrueAction;

    public abstract bool IsTrueCondition();

    [ContextMenu("OnTrueAction")]
    public virtual void OnConditionTrueAction()
    {
        onTrueAction.Invoke();
    }

    [ContextMenu("CheckCondition")]
    public void CheckCondition()
    {
        if (IsTrueCondition())
        {
            OnConditionTrueAction();
        }
    }

}
