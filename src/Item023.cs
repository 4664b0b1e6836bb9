/*
 * Turns the item one step of 360/maxRotations degrees per press and fires OnAction when the count
 * reaches trueRotation.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG;

/// <summary>
/// 机械指针游戏
/// </summary>
public class Item023 : Element, ICheck, IPointerDownHandler
{
    public RectTransform indicator;

    /// <summary>
    /// 最大旋转个数
    /// </summary>
    public int maxRotations;

    /// <summary>
    /// 正确的个数
    /// </summary>
    public int trueRotation;

    /// <summary>
    /// 当前旋转个数
    /// </summary>
    [Tooltip("setting in script")]
    public int curRotation;

    public UnityEngine.Events.UnityAction OnAction;

    private Tween rotateTween;
    private void Awake()
    {
        // With maxRotations 4 each step is -90 degrees; the step callback pauses the tween so each
        // Play advances one loop.
        float euler = -360f / maxRotations;
        rotateTween = transform.DOLocalRotate(new Vector3(0, 0, euler), 0.2f).SetRelative(true).SetEase(Ease.InOutSine)
            .SetLoops(maxRotations, LoopType.Incremental).SetAutoKill(false).Pause().OnStepComplete(() =>
            {
                rotateTween.Pause();
                touchable = true;
            });
    }

    private void Update()
    {
        // Holds the indicator at identity world rotation while the item turns.
        if (rotateTween.IsPlaying())
            indicator.rotation = Quaternion.identity;
    }

    public void Action()
    {
        curRotation++;
        // The count wraps to 0 on the last step, so the next press, at count 1, rewinds to the
        // initial rotation.
        if (curRotation == maxRotations)
            curRotation = 0;

        if (curRotation == 1)
            rotateTween.Restart(true);
        else
            rotateTween.Play();

        if (IsTrue())
        {
            OnAction.Invoke();
        }
    }


    #region interface

    public bool IsTrue()
    {
        return curRotation == trueRotation;
    }


    #endregion


    public void OnPointerDown(PointerEventData eventData)
    {
        touchable = false;
        Action();
    }

}
