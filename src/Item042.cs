/*
 * A draggable item that falls when released. At drag end it blocks the backup touch, notes whether
 * it was released inside the target zone, then drops to floorPosY with a swoosh. When it lands it
 * plays its sound. Inside the zone it plays the finish move-and-rotate and invokes OnActionEvent;
 * otherwise it becomes touchable again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class Item042 : DragObject
{
    [Header("Item042")]
    public float targetDropPosXMin;
    public float targetDropPosXMax;
    public float targetDropPosY;
    public float floorPosY;
    public float dropDuration;

    [Space]
    public AudioClip swooshSound;

    [Space]
    public Vector3 finishTweenValues;
    public float finishTweenDuration;

    public UnityEvent OnActionEvent;

    private Tween finishTween;
    private bool toAction;

    private void Awake()
    {
        onEndDragEvent.AddListener(Drop);

        // The finish sequence is built paused and keeps its start values, so finishTweenValues and
        // finishTweenDuration must be set before Awake.
        finishTween = DOTween.Sequence().Join(
            rect.DOLocalMove(new Vector3(finishTweenValues.x, finishTweenValues.y), finishTweenDuration).SetEase(Ease.OutSine)).Join(
            rect.DOLocalRotate(new Vector3(0, 0, finishTweenValues.z), finishTweenDuration, RotateMode.Fast).SetEase(Ease.OutSine)).Pause();
    }

    private void Drop()
    {
        SetBackupTouchable(false);
        // All three bounds are strict, so a release exactly on targetDropPosY or on an x limit
        // falls outside the zone.
        if (pos.y > targetDropPosY)
        {
            if (pos.x > targetDropPosXMin)
            {
                if (pos.x < targetDropPosXMax)
                {
                    toAction = true;
                }
            }
        }

        this.transform.DOLocalMoveY(floorPosY, dropDuration).SetEase(Ease.InQuad).OnComplete(OnDropped);

        SFXManager.Inst.PlayCustomSound(swooshSound);
    }

    private void OnDropped()
    {
        this.audio.Play();
        if (toAction)
        {
            finishTween.Play();
            OnAction();
            return;
        }
        this.touchable = true;
    }

    private void OnAction()
    {
        this.OnActionEvent.Invoke();
    }
}
