/*
 * One cell of a path puzzle. It tracks whether it is lit, swaps its sprite after a short delay,
 * and moves a child point marker toward the side where the path leaves it. Directions are 0 up, 1
 * right, 2 down and 3 left, with -1 meaning no exit, and nearCells is indexed by the same numbers.
 */
using UnityEngine;
using DG.Tweening;

public class Cell028 : Element, ICheck
{

    public Sprite onSprite;
    public Sprite offSprite;

    public float pointOffset;

    [Space]
    public Element point;

    public Cell028[] nearCells;

    [HideInInspector]
    public int direction = -1;

    [HideInInspector]
    public bool isOn;

    Tween onImageTween;
    Tween offImageTween;

    void Awake()
    {
        // These sequences hold nothing but a 0.2 s delay and act as reusable timers. They are kept
        // alive and paused so that On and Off can restart them.
        onImageTween = DOTween.Sequence().SetDelay(0.2f).OnComplete(() => image.sprite = onSprite).SetAutoKill(false).Pause();
        offImageTween = DOTween.Sequence().SetDelay(0.2f).OnComplete(() => image.sprite = offSprite).SetAutoKill(false).Pause();
    }

    public void On()
    {
        isOn = true;

        ResetTweens();
        onImageTween.Restart(true);
    }

    public void Off()
    {
        isOn = false;

        ResetTweens();
        offImageTween.Restart(true);
    }

    /// <summary>
    /// Completing a running timer fires its sprite swap at once. After that, only the newly
    /// restarted timer is left pending.
    /// </summary>
    void ResetTweens()
    {
        if(onImageTween.IsPlaying())
            onImageTween.Complete();

        if(offImageTween.IsPlaying())
            offImageTween.Complete();
    }

    public Cell028 GetNearCell(int direction)
    {
        return nearCells[direction];
    }

    public void ResetPoint()
    {
        direction = -1;
        // Returns the marker to the cell centre and clears the exit direction.
        point.transform.DOLocalMove(Vector2.zero, 0.2f).SetEase(Ease.InSine);
    }

    public void MovePoint(int direction, bool toReset = false)
    {
        this.direction = direction;

        Vector2 targetPos = GetPointPosByDirection(direction);
        var tween = point.transform.DOLocalMove(targetPos, 0.2f).SetEase(Ease.OutSine);
        // Two yoyo loops send the marker out and back, a bump that shows the move did not leave
        // this cell.
        if (toReset)
        {
            tween.SetLoops(2, LoopType.Yoyo);
        }
    }

    Vector2 GetPointPosByDirection(int direction)
    {
        Vector2 vec = Vector2.zero;
        if(direction == 0)
        {
            vec.y = pointOffset;
        }
        else if(direction == 1)
        {
            vec.x = pointOffset;
        }
        else if(direction == 2)
        {
            vec.y = -pointOffset;
        }
        else if(direction == 3)
        {
            vec.x = -pointOffset;
        }

        return vec;
    }

    /// <summary>
    /// Rotates the exit by two steps. For example, direction 1 gives -1, plus 4 gives 3. A cell
    /// with no exit returns -1 unchanged.
    /// </summary>
    public int GetReverseDirection()
    {
        if(direction == -1)
        {
            return direction;
        }

        int newDirection = direction - 2;
        if(newDirection < 0)
        {
            newDirection += 4;
        }
        return newDirection;
    }

    public bool IsTrue()
    {
        return isOn;
    }
}
