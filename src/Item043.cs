/*
 * Moves a rect's height back and forth through steps 0 to stepsCount-1, tweening over 0.3 seconds
 * to startSizeY plus step times posDelta, and fires OnAction after each step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Item043 : Element
{
    public int step;
    public int stepsCount;
    public int trueStep;
    public float posDelta;
    public UnityAction OnAction;

    private float startSizeY;
    private int direction = 1;

    void Awake()
    {
        startSizeY = this.rect.sizeDelta.y;
    }

    void NextStep()
    {
        // The direction flips before the move, so with stepsCount 3 the steps run 0,1,2,1,0,1.
        if (direction == 1 && step == stepsCount - 1)
        {
            direction = -1;
        }
        else if (direction == -1 && step == 0)
        {
            direction = 1;
        }

        step += direction;

        float y = startSizeY + step * posDelta;
        rect.DOSizeDelta(new Vector2(rect.sizeDelta.x, y), 0.3f);
    }

    public void Action()
    {
        NextStep();
        OnAction.Invoke();
    }
}
