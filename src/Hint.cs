/*
 * Shows an animated hint image and registers itself with a HintController. Play builds a main
 * sequence: an optional delay, then a callback that enables the object, plays a sound and starts
 * the animation sequence, then a fade-in. CreateAnimationSequence builds that paused, endlessly
 * looping animation by hint type, starting from positions captured once. Hide kills both sequences
 * and fades the image out, and the object is disabled when that fade tween is killed. isDisabled
 * makes Play and PlaySingle return at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Serialization;

public class Hint : Element {

    public enum Type
    {
        Point,
        Erase,
        Shacke,
        Swipe,
        DeviceRotate,
        Tip
    }

    private const float POINT_ANIMATION_TIME = .7f;
    private const float ERASE_ANIMATION_INIT_TIME = .8f;
    private const float ERASE_ANIMATION_ROTATION_TIME = .4f;
    private const float SHAKE_ROTATION_TIME = .2f;
    private const float SWIPE_TIME_HAND_ZOOM = 0.3f;
    private const float SWIPE_TIME_BOX_MOVE = 1f;
    private const float ROTATE_TIME_HAND_ZOOM = 1f;
    private const float TIP_BUBBLE_SCALE_TIME = 2f;
    private const float TIP_BUBBLE_FADE_TIME = 1f;

    private bool isInitialized = false;
    [FormerlySerializedAs("image")]
    public Image hintImage;
    public Type type = Type.Point;

    public bool playOnStart = false;
    public bool disableOthersOnStart = false;
    public float delay = 0f;
    [HideInInspector]
    public string imageObjectName = "HintImage";

    [Space(5)]
    public Vector2 targetPos = new Vector2();

    /// <summary>
    /// These are captured once by InitValues and serve as the rest positions that every animation
    /// starts from or returns to.
    /// </summary>
    Vector2 initHintPos;
    Vector2 initImagePos;

    Sequence mainSequence;
    Sequence animationSequence;

    [HideInInspector]
    public HintController hintController;

    [Header("DEBUG")]
    public bool isPlaying;
    public bool isDisabled;

    /// <summary>
    /// With disableOthersOnStart set, hints already playing are hidden before this one starts.
    /// </summary>
    void Start () {
		if (playOnStart) {
			
			if (disableOthersOnStart) {
				PlaySingle ();
			}
			else {
				Play ();
			}
		}
	}

    void InitValues()
    {
        // The guard keeps the first values, so a replay measures from the original pose and not
        // from wherever the last animation left the image.
        if(!isInitialized)
        {
            initImagePos = hintImage.transform.localPosition;
            initHintPos = transform.localPosition;

            isInitialized = true;
        }
    }

    public void PlaySingle()
    {
        if(isDisabled)
        {
            return;
        }
		
		hintController.HidePlayingHints ();
        Play();
    }

    public void Play()
    {
        if (isDisabled)
        {
            return;
        }

		hintController.AddPlayingHint (this);

        isPlaying = true;
		
		// The object is hidden for the delay and comes back in the callback at 386. Hiding it does
		// not stop the DOTween sequence, which keeps running.
		if (delay > 0 && gameObject.activeSelf)
		{
			DisableObject();
		}

		PlayAnimation();
        
    }

    void PlayAnimation()
    {
        if (isDisabled)
        {
            if(isPlaying)
            {
                Hide();
            }
            
            return;
        }

        isPlaying = true;

        // Killing the old sequences first stops a replay from stacking tweens on the same
        // transform and image.
        KillAnimations();              

        // Starting at alpha 0 makes the fade at 395 run from invisible to fully shown.
        hintImage.SetAlpha(0);

        mainSequence = DOTween.Sequence();
        
        if (delay > 0)
        {            
            mainSequence.AppendInterval(delay);
        }

        // The callback fires when the delay ends, and the 0.3s fade follows it. For example, with
        // a delay of 1 the object appears at 1s and is fully opaque at 1.3s.
        mainSequence.AppendCallback(delegate ()
        {
            EnableObject();

            SFXManager.Inst.PlayHintShow();

            PlaySequence();
        });
        
        mainSequence.Append(hintImage.DOFade(1, 0.3f));
        // The sequence is built now but stays paused until PlaySequence. Building it already moves
        // the image into its start pose while it is still transparent.
        animationSequence = CreateAnimationSequence();
    }

    Sequence CreateAnimationSequence()
    {
        InitValues();

        Sequence sequence = DOTween.Sequence();
        // Forward then backward forever is the default. Swipe and Tip override it below with
        // Restart.
        sequence.SetLoops(-1, LoopType.Yoyo);
        sequence.Pause();

        #region Point            
        if (type == Type.Point)
        {
            // This local value hides the targetPos field, so Point always starts 10 right and 50
            // down. The field is used only by Swipe.
            Vector2 targetPos = new Vector2(10, -50);
            hintImage.transform.localPosition = initImagePos + targetPos;
            sequence.Join(hintImage.transform.DOLocalMove(initImagePos, POINT_ANIMATION_TIME).SetEase(Ease.InQuad));
        }
        #endregion

        #region Erase
        if (type == Type.Erase)
        {
            // The image starts 50 left, moves 100 right to end 50 right, and tilts from 20 to -20
            // degrees in 0.8s. Y rises 10 and falls back over two 0.4s loops, which spans the same
            // 0.8s.
            hintImage.transform.localPosition = initImagePos + new Vector2(-50, 0);
            hintImage.transform.localRotation = Quaternion.Euler(0, 0, 20);

            sequence.Join(hintImage.transform.DOLocalRotate(new Vector3(0, 0, -20), ERASE_ANIMATION_INIT_TIME).SetEase(Ease.InOutSine));
            sequence.Join(hintImage.transform.DOLocalMoveX(100, ERASE_ANIMATION_INIT_TIME).SetEase(Ease.InOutSine).SetRelative(true));
            sequence.Join(hintImage.transform.DOLocalMoveY(10, ERASE_ANIMATION_ROTATION_TIME).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine).SetRelative(true));            
        }
        #endregion

        #region Shacke
        if (type == Type.Shacke)
        {
            // This tilts between 10 and -10 degrees every 0.2s.
            hintImage.transform.localRotation = Quaternion.Euler(0, 0, 10);
            sequence.Join(hintImage.transform.DOLocalRotate(new Vector3(0, 0, -10), SHAKE_ROTATION_TIME).SetEase(Ease.InOutSine));
        }
        #endregion

        #region Swipe
        if(type == Type.Swipe)
        {
            // Swipe moves the whole hint object, not just the image, from its rest position to
            // targetPos. The zero-length move snaps it back at each restart. One cycle lasts 0.3 +
            // 1 + 0.3 + 0.5 = 2.1s.
            transform.localPosition = initHintPos;
            sequence
                .Join
                (
                    transform.DOLocalMove(initHintPos, 0)
                )
                .Join
                (
                    hintImage.DOFade(1, SWIPE_TIME_HAND_ZOOM)
                )
                .Append
                (
                    transform.DOLocalMove(targetPos, SWIPE_TIME_BOX_MOVE)
                )
                .Append
                (
                    hintImage.DOFade(0, SWIPE_TIME_HAND_ZOOM)
                )
                .AppendInterval(0.5f)
                .SetLoops(-1, LoopType.Restart);
        }
        #endregion

        #region Device Rotate
        if (type == Type.DeviceRotate)
        {
            hintImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 20));

            sequence
                .Join
                (
                    hintImage.transform.DOLocalRotate(new Vector3(0, 0, -20), ROTATE_TIME_HAND_ZOOM).SetEase(Ease.InOutSine)
                );
        }
        #endregion

        #region Tip
        if (type == Type.Tip)
        {
            // Tip grows from 0 to double size over 2s. It fades in during the first second and out
            // during the second, then waits 1.5s, for a 3.5s cycle.
            hintImage.transform.localScale = Vector3.zero;
            hintImage.SetAlpha(0);

            sequence.Join(
                hintImage.transform.DOScale(new Vector3(2, 2, 2), TIP_BUBBLE_SCALE_TIME).SetEase(Ease.Linear))
                .Join(
                hintImage.DOFade(1, TIP_BUBBLE_FADE_TIME).SetEase(Ease.InSine))
                .Insert(
                    TIP_BUBBLE_FADE_TIME,
                    hintImage.DOFade(0, TIP_BUBBLE_FADE_TIME).SetEase(Ease.InSine)
                )
                .AppendInterval(1.5f)
                .SetLoops(-1, LoopType.Restart);
        }
        #endregion

        return sequence;
    }

    public void Hide()
    {
        isPlaying = false;  

        KillAnimations();

        // OnKill fires on normal completion after 0.5s and also on an early kill, for example by a
        // new Play. In that case the object is disabled, and the new main sequence's callback
        // enables it again.
        mainSequence = DOTween.Sequence()
            .Join
            (
                hintImage.DOFade(0, .5f)
            )
            .OnKill(DisableObject);
    }

    public void setSprite(Sprite sprite) {
        hintImage.sprite = sprite;
    }

    void PlaySequence()
    {
        animationSequence.Play();     
    }

    void KillAnimations()
    {
        // IsActive skips sequences that have already finished or been killed.
        if (mainSequence != null && mainSequence.IsActive())
        {
            mainSequence.Kill();
        }

        if (animationSequence != null && animationSequence.IsActive())
        {
            animationSequence.Kill();
        }
    }
}
