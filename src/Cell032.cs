/*
 * A slider cell that moves its item through stepCount positions on swipes. Each successful move
 * also shifts a bound cell by bindCellDirection steps and reports through onAction. The cell
 * counts as true when its step equals trueStep.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Cell032 : Swipe2SidesListener, ICheck
{
    public Item032 item;

    public Cell032 bindCell;
    public int bindCellDirection;

    public int stepCount;

    [Tooltip("[0 - n)")]
    public int trueStep;

    public float range;


    /// <summary>
    /// Steps are 1-based. Step 3 maps to positions[2], the zero offset.
    /// </summary>
    int curStep = 3;

    public UnityEngine.Events.UnityAction onAction;
    

    void Awake()
    {
        float stepdelta = range / stepCount;
        item.positions = new float[stepCount];
        
        for(int i = 0; i < stepCount; i++)
        {
            // Offsets are spaced range/stepCount apart, with index 2 at zero. For example, range
            // 100 and stepCount 5 give -40, -20, 0, 20, 40.
            float y = stepdelta * (i - 2);
            item.positions[i] = y;
        }

        side1Event.AddListener(()=>{
            if(this.Move(-1, 1)){
                // The bound cell moves only when this one did, and its own result is ignored.
                // Because it is moved through Move directly, the move does not cascade further.
                bindCell.Move(-bindCellDirection, 1);
                this.OnAction();
            }
        });
        side2Event.AddListener(()=>{
            if(this.Move(1, 1)){
                bindCell.Move(bindCellDirection, 1);
                this.OnAction();
            }
        });
    }

    public bool Move(int direction, int count = 1)
    {
        // Keeps the step within 1 to stepCount. Returns false when the step is already at that
        // edge or when direction is neither 1 nor -1.
        if(direction == 1 && curStep < stepCount)
        {
            curStep += count;
            if(curStep > stepCount){
                curStep = stepCount;
            }
            item.SetStep(curStep);
            return true;
        }
        else if(direction == -1 && curStep > 1)
        {
            curStep -= count;

            if(curStep < 1){
                curStep = 1;
            }

            item.SetStep(curStep);
            return true;
        }

        return false;
    }

    void OnAction(){
        onAction();
    }

    public bool IsTrue()
    {
        return curStep == trueStep;
    }
}
