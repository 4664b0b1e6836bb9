/*
 * Turns one shaft of the puzzle when pressed, then plays a short press animation on the column
 * image and a sound; shaftIndex picks the shaft.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Button036 : Element, IPointerDownHandler
{
    public Image column;
    public int shaftIndex;
    public Puzzle036 puzzle;

    Tween pressTween;

    void Awake()
    {
        // Built once, paused and kept alive so Restart can replay it on every press; the relative
        // -30 with two yoyo loops moves the column down and back.
        pressTween = column.transform.DOLocalMoveY(-30, 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).SetAutoKill(false).Pause();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        puzzle.TurnShaft(shaftIndex);
        pressTween.Restart();
        audio.Play();
    }
}
