/*
 * A dial rotated by dragging that snaps, on release, to the nearest of rotateStepsCount evenly
 * spaced steps. It stores the step index, which Puzzle040 uses to pick an item.
 */
using UnityEngine;
using DG.Tweening;

public class Pointer040 : RotateDragObject
{
    [Header("Pointer040")]
    public int curStepIndex;
    public int rotateStepsCount;
    private float stepAngle;

    private void Awake()
    {
        stepAngle = -360f / rotateStepsCount;
        onEndDragEvent.AddListener(RotateToNearAngleStep);
    }

    private void RotateToNearAngleStep()
    {
        curStepIndex = GetStepIndexByAngle(rotation);
        float targetAngle = curStepIndex * stepAngle;
        this.transform.DOLocalRotate(new Vector3(0, 0, targetAngle), 0.15f, RotateMode.Fast).SetEase(Ease.OutSine);
    }

    public int GetStepIndexByAngle(float angle)
    {
        // Steps run toward negative angles. With 8 steps, stepAngle is -45, and an angle of 350
        // gives round(-7.78) = -8, which wraps to 0.
        int ind = Mathf.RoundToInt(angle / stepAngle);
        if (ind >= rotateStepsCount)
        {
            ind -= rotateStepsCount;
        }
        else if (ind < 0)
        {
            ind += rotateStepsCount;
        }
        return ind;
    }
}
