/*
 * A digit dial the player taps: each press advances the shown number from 0 to 9 and wraps round,
 * plays a sound and a scale pulse, then notifies its owner through OnAction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Item010 : Element, IPointerDownHandler
{
    public int trueNumber;

    int min = 0;
    int max = 9;

    [Space]
    public Text text;
    public AudioSource sound;

    int number;

    Tween buttonPressTween;

    public System.Action OnAction;

    void Awake()
    {
        buttonPressTween = transform.DOScale(1.2f, 0.1f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
    }

    void Next()
    {
        number++;
        // After 9 comes 0 again, so 9 -> 0 -> 1.
        if (number > max)
            number = min;

        text.text = number.ToString();
        sound.Play();
        buttonPressTween.Restart();

        // OnAction must be assigned before the first press.
        OnAction();
    }

    public bool IsTrue()
    {
        return number == trueNumber;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Next();
    }
}
