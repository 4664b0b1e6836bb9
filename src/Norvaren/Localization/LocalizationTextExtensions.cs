/*
 * Fits a non-wrapping UI Text horizontally by shrinking its x scale when its preferred width
 * exceeds its rect width, and otherwise restores x scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Norvaren.Localization
{
	public static class LocalizationTextExtensions
	{
		public static void AdjustScaleToPrefferdWidth(this Text text, bool resetScaleBefore = false)
		{
			if (resetScaleBefore)
			{
				text.ResetScaleX();
			}

			if (text.horizontalOverflow != HorizontalWrapMode.Wrap)
			{
				// If text width is greater than the transform width then scaling the text to fit the transform width
				if (text.preferredWidth > ((RectTransform)text.transform).rect.width)
				{
					var rectWidth = ((RectTransform)text.transform).rect.width;
					// For example, a rect width of 200 and a preferred width of 250 give 0.8. Only
					// x changes; y and z keep their values.
					float scaleAmount = rectWidth / text.preferredWidth;

					var scale = text.transform.localScale;
					scale.x = scaleAmount;
					text.transform.localScale = scale;

					return;
				}
			}

			// Skipped when the scale was already reset at the start.
			if (!resetScaleBefore)
			{
				if (text.transform.localScale.x != 1)
				{
					text.ResetScaleX();
				}
			}
		}

		public static void ResetScaleX(this Text text)
		{
			var scale = text.transform.localScale;
			scale.x = 1;
			text.transform.localScale = scale;
		}
	}
}
