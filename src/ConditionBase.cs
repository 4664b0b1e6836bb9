using UnityEngine;
using UnityEngine.Events;

public abstract class ConditionBase : Element
{
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("onAction")]
    [Header("[Condition]")]
    public UnityEvent onTrueAction;

    public abstract bool IsTrueCondition();

    [ContextMenu("OnTrueAction")]
    public virtual void OnConditionTrueAction()
    {
        // Invoke is skipped when no listener is set up in the Inspector; listeners added in code
        // alone never run.
        if ( onTrueAction.GetPersistentEventCount() > 0)
        {
            onTrueAction.Invoke();
        }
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
