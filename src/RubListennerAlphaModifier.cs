/*
 * Each frame, moves the alpha of an Image, or else a CanvasGroup, from its value at Awake toward
 * targetValue in step with rubListenner.Percent. Awake fills empty fields from this object's
 * components and adapter, and throws if neither target can be found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RubListenner))]
[RequireComponent(typeof(Image))]
public class RubListennerAlphaModifier : Element {

    [Tooltip("Leave Empty for Default")]
    public RubListenner rubListenner;
    [Tooltip("Leave Empty for Default")]
    public Image targetImage;
    [Tooltip("Leave Empty for Default")]
    public CanvasGroup targetCanvasGroup;

    float startValue;
    public float targetValue = 1;

    void Awake()
    {
        if(!rubListenner)
            rubListenner = GetComponent<RubListenner>();

        if (!targetImage)
            targetImage = adapter.image;      

        if (!targetImage && !targetCanvasGroup)
            targetCanvasGroup = adapter.canvasGroup;

        if (!targetImage && !targetCanvasGroup)
            throw new ArgumentNullException("RubListennerAlphaModifier", "image and canvasGroup == null");

        startValue = targetImage ? targetImage.color.a : targetCanvasGroup.alpha;
    }

    void Update()
    {
        float percent = rubListenner.Percent;

        // Percent is clamped to 0..1, so at 100% rubbing the alpha reaches targetValue.
        if (percent <= 1)
        {
            float newAlfa;
            // Both branches give the same result when start is 0 and target is 1. For example,
            // start 0.2, target 1 and percent 0.5 give 0.2 + 0.8 * 0.5 = 0.6.
            if (startValue == 0 && targetValue == 1)
                newAlfa = percent;
            else
                newAlfa = startValue + (targetValue - startValue) * percent;

            if (targetImage)
            {
                Color color = targetImage.color;
                color.a = newAlfa;
                targetImage.color = color;
            }
            else
            {
                targetCanvasGroup.alpha = newAlfa;
            }
        }
    }
}
