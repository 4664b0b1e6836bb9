/*
 * A link item that shows lit or unlit by sprite and can blink by fading out and back.
 */
using UnityEngine;
using DG.Tweening;

public class Item029 : Element
{
    public Sprite offSprite;
    public Sprite onSprite;

    public Cell029[] cells;

    [HideInInspector]
    public bool isOn;

    Tween tween;

    void Awake()
    {
        // Six yoyo loops of 0.2 s give three blinks over 1.2 s, the same length as Puzzle029's
        // reset delay.
        tween = image.DOFade(0, 0.2f)
                    .SetEase(Ease.InOutQuad)
                    .SetLoops(6, LoopType.Yoyo)
                    .SetAutoKill(false)
                    .Pause();
    }

    public void On()
    {
        isOn = true;
        image.sprite = onSprite;
    }

    public void Off()
    {
        isOn = false;
        image.sprite = offSprite;
    }

    public void PlayTween()
    {
        tween.Restart(true);
    }



}
