/*
 * A power bar. SetValue sets the image's Y scale directly, from 0 (empty) to 1 (full), and Reset
 * animates it back to 0 over 0.5s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Indicator011 : Element
{
    public Image powerImage;

    public void Reset()
    {
        powerImage.rectTransform.DOScale(new Vector3(1f, 0f, 1f), 0.5f).SetEase(Ease.OutSine);
    }

    public void SetValue(float value)
    {
        Vector3 scale = powerImage.transform.localScale;
        scale.y = value;
        powerImage.transform.localScale = scale;
    }
}
