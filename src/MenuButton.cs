/*
 * Changes a button's visuals on press. Activation swaps in the active sprite or colour and plays a
 * short tween; deactivation restores the defaults and plays the tween backwards. The tween is
 * built lazily on first activation from the transform's pose at that moment, then reused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : UIButtonBase
{
    public enum ButtonTweenType
    {
        ScaleDown,
        ScaleUp,
        MoveDown
    }

    [Tooltip("BaseImage")]
    public Image image;

    [Tooltip("Use this only for change color on click!")]
    public Color activeColor = Color.white;

    [Header("On Click values")]
    [Tooltip("Use this only for change sprite on click!")]
    public Sprite activeSprite;

    private Sprite defaultSprite;
    private Color defaultColor;

    private DG.Tweening.Tween tween;

    private bool isChangeSprite;
    private bool isChangeColor;

    private bool isTweenCreated;

    [Header("Tween")]
    public bool isTweening;

    public ButtonTweenType tweenType;

    private void Awake()
    {
        // Falls back to the Image on the same object.
        if (!image)
        {
            image = GetComponent<Image>();
        }

        if (image != null)
        {
            // White counts as no colour change, so a white active colour is never applied.
            isChangeColor = activeColor != Color.white;
            isChangeSprite = activeSprite != null;

            if (isChangeColor)
            {
                defaultColor = image.color;
            }

            if (isChangeSprite)
            {
                defaultSprite = image.sprite;
            }
        }
    }

    private void CreateTween()
    {
        // End values are relative to the pose at creation: MoveDown goes 10 units lower, ScaleDown
        // to 95% and ScaleUp to 105%, e.g. scale 1 becomes 0.95.
        switch (tweenType)
        {
            case ButtonTweenType.MoveDown:
                float endValue = transform.localPosition.y - 10f;
                tween = transform.DOLocalMoveY(endValue, 0.1f).SetEase(Ease.OutSine);
                break;

            case ButtonTweenType.ScaleDown:
                Vector3 endValueDown = transform.localScale * 0.95f;
                tween = transform.DOScale(endValueDown, 0.1f).SetEase(Ease.OutSine);
                break;

            case ButtonTweenType.ScaleUp:
                Vector3 endValueUp = transform.localScale * 1.05f;
                tween = transform.DOScale(endValueUp, 0.1f).SetEase(Ease.OutSine);
                break;

            default:
                Debug.Log("[MenuButton] Tween is not defined!");
                return;
        }

        // Kept alive and paused so Restart and PlayBackwards can reuse it.
        tween.SetAutoKill(false).Pause();
        tween.ForceInit();
        isTweenCreated = true;
    }

    public override void OnActivateEvents()
    {
        if (isChangeSprite)
        {
            image.sprite = activeSprite;
        }

        if (isChangeColor)
        {
            image.color = activeColor;
        }

        if (isTweening)
        {
            if (!isTweenCreated)
            {
                CreateTween();
            }

            tween.Restart(true);
        }
    }

    public override void OnDeactivateEvents()
    {
        if (isChangeSprite)
        {
            image.sprite = defaultSprite;
        }

        if (isChangeColor)
        {
            image.color = defaultColor;
        }

        if (isTweening)
        {
            // Plays back to the pose captured when the tween was created during an earlier
            // activation.
            tween.PlayBackwards();
        }
    }
}
