/*
 * Reorders this panel among its siblings so it sits directly before or after a target transform.
 */
using UnityEngine;

public class BlockTouchPanel : MonoBehaviour
{
	public void SetBefore(Transform targetTransform)
	{
        var targetIndex = targetTransform.GetSiblingIndex();

        // Moving the panel out of a lower index shifts the target down by one. Example: panel at
        // 1, target at 4 gives index 3, which is just before the target's new place.
        if (transform.GetSiblingIndex() < targetIndex)
            targetIndex--;

        transform.SetSiblingIndex(targetIndex);
	}

    public void SetAfter(Transform targetTransform)
    {
        var nextTargetIndex = targetTransform.GetSiblingIndex() + 1;

        if (transform.GetSiblingIndex() < nextTargetIndex)
            nextTargetIndex--;

        transform.SetSiblingIndex(nextTargetIndex);
    }
}
