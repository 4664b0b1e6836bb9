/*
 * A draggable item that, once dragged sideways past moveDelta, stops dragging, stops taking input
 * and falls toward the side it was pulled to. It spins on the way and plays drop and break sounds.
 * It reports true once dropped.
 */
using UnityEngine;
using DG.Tweening;

public class Item033 : DragObject, ICheck {

    public float moveDelta;
    public float targetPosY;

    [Tooltip("OnBeginDrop")]
    public AudioClip dropSound;
    public AudioClip breakSound;

    bool isDropped;


    void Awake()
    {
        onDragEvent.AddListener(CheckForDrop);
    }

    /// <summary>
    /// Runs on every drag event, and it compares the distance on either side.
    /// </summary>
    void CheckForDrop()
    {
        if(Mathf.Abs(posX) > moveDelta)
        {
            Drop();
        }
    }

    void Drop()
    {
        // This guard makes the drop happen only once, even while drag events keep arriving.
        if(isDropped == false)
        {
            isDropped = true;

            BreakDragging();

            touchable = false;

            float targetPosX = posX;
            // For example, with posX 80 and Random.value 0.5, xOffset is 25 and the item lands at
            // x 105. The angle is one full turn plus up to 15 degrees, negative when falling to
            // the right.
            float xOffset = Random.value * 50 * (targetPosX > 0 ? 1 : -1);
            float yOffset = Random.value * 100 - 50;
            float rotOffset = Random.value * 15;
            targetPosX += xOffset;
            // targetPosY is changed in place, so the field keeps the randomized value afterward.
            targetPosY += yOffset;
            float angle = targetPosX > 0 ? -360 - rotOffset : 360 + rotOffset;

            DOTween.Sequence()
                    .Join(
                    transform.DOLocalMove(new Vector3(targetPosX, targetPosY), 0.6f).SetEase(Ease.InSine)
                    ).Join(
                    transform.DOLocalRotate(new Vector3(0, 0, angle), 0.6f, RotateMode.LocalAxisAdd ).SetEase(Ease.InSine)
                    ).OnComplete(()=>{
                        SFXManager.Inst.PlayCustomSound(breakSound);
                    });

            SFXManager.Inst.PlayCustomSound(dropSound);
        }
    }

    public bool IsTrue()
    {
        return isDropped;
    }

}
