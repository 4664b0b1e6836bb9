/*
 * Matches an incoming entity against targetEntityArray and runs the UnityEvent at the same index
 * in actions. It fires AfterLastAction and clears touchable once every distinct target has matched
 * at least once. OnAction reads currentActionsIndex, which CheckForAction sets just before calling
 * EntityAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MultipleEntityListener : EntityListener
{
    public UnityEvent[] actions;
    public UnityEvent AfterLastAction;

    int calledActionsCount;
    HashSet<Entity> calledEntities = new HashSet<Entity>();
    int currentActionsIndex;

    internal override void CheckForAction(Entity entity)
    {
        for (int i = 0, n = targetEntityArray.Count; i < n; i++)
        {
            if (entity != null)
                if (entity == targetEntityArray[i])
                {
                    // Set before EntityAction so that OnAction invokes actions[i]. The actions
                    // array therefore needs at least as many entries as targetEntityArray.
                    currentActionsIndex = i;

                    EntityAction(entity);
                    // Only the first match of each target counts, so AfterLastAction waits until
                    // every target has been reached.
                    if (calledEntities.Add(entity) && ++calledActionsCount == n)
                    {
                        touchable = false;
                        AfterLastAction.Invoke();
                    }
                    break;
                }
        }
    }

    internal override void OnAction()
    {
        actions[currentActionsIndex].Invoke();
    }
}
