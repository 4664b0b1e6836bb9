/*
 * A bell password puzzle. Each bell touch adds its id to passwordListener, and PlayBellsSequence
 * replays the correct order as a demonstration. Awake parses the password into digits and builds
 * one paused, reusable sequence. For each digit it rings bells[digit-1] and then waits 0.4s, and
 * at the end it re-enables the bells and the rope. IsTrueCondition here returns false.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Puzzle012 : ConditionBase
{
    public PasswordListener passwordListener;
    public Element rope;
    public Touchable bellsTouchable;
    public Bell012[] bells;

    int[] password;
    Sequence trueSequenceTween;
    Vector2 ropeStartPos;

    void Awake()
    {
        ropeStartPos = rope.pos;

        for (int i = 0; i < bells.Length; i++)
        {
            bells[i].onTouch = OnBellTouch;
        }

        char[] passwordChars = passwordListener.Password.ToCharArray();
        password = new int[passwordChars.Length];
        for (int i = 0; i < password.Length; i++)
        {
            // Each character must be a digit; for example '3' becomes 3, which rings bells[2]
            // below.
            password[i] = System.Int32.Parse(passwordChars[i].ToString());
        }

        trueSequenceTween = DOTween.Sequence();

        for (int i = 0; i < password.Length; i++)
        {
            // A fresh local for each iteration, so each callback captures its own bell index.
            int bellIndex = password[i] - 1;

            trueSequenceTween.AppendCallback(() =>
            {
                bells[bellIndex].PlayAction();

            });

            trueSequenceTween.AppendInterval(0.4f);
        }

        trueSequenceTween.AppendCallback(() =>
        {
            bellsTouchable.touchable = true;
            rope.touchable = true;

        });

        trueSequenceTween.SetAutoKill(false).Pause();
    }

    public void PlayBellsSequence()
    {
        // Input stays blocked during the demonstration until the sequence's final callback.
        bellsTouchable.touchable = false;
        rope.touchable = false;  

        rope.rect.DOLocalMove(ropeStartPos, 1.0f).SetEase(Ease.OutBack);

        trueSequenceTween.Restart(true);
    }

    void OnBellTouch(Bell012 bell)
    {
        passwordListener.Add(bell.id);
    }

    public override bool IsTrueCondition()
    {
        return false;
    }
}
