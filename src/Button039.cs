/*
 * Pressing turns one shaft of the puzzle, plays a shrink-and-return pulse on the button image and
 * plays the element's sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Button039 : Element, IPointerDownHandler
{
    public int shaftId;
    public Puzzle039 puzzle;
    public Image buttonImage;

    private Tween pressTween;

    private void Awake()
    {
        pressTween = buttonImage.transform.DOScale(0.8f, 0.15f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // shaftId is 1-based, so id 1 turns shafts[0].
        puzzle.shafts[shaftId - 1].Turn();

        this.pressTween.Restart();

        this.audio.Play();
    }
}
