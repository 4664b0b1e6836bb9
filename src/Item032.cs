/*
 * Holds the slide offsets and tweens its local x to the offset for a 1-based step.
 */
using UnityEngine;
using DG.Tweening;

public class Item032 : Element
{
    public float[] positions;

    public void SetStep(int step)
    {
        float y = positions[step-1];

        transform.DOLocalMoveX(y, 0.2f).SetEase(Ease.OutSine);
    }

}
