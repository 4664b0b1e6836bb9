/*
 * Spins a UI arrow by a power-scaled number of turns and checks whether it came to rest near a
 * target angle. Reset tweens it back to the rotation captured in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class Arrow011: Element, ICheck
{

	public float trueRotation;
	public float rotationRange;
	public float rotationMultiplier;

	private float startRotation;
	
	private void Awake()
	{
		startRotation = rotation;
	}

	public void Reset()
	{
		rect.DOLocalRotate(new Vector3(0f, 0f, startRotation), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutSine);
	}

	public void Action(float power, float duration)
	{
		// Power 1 with multiplier 2 gives 360 + 720 = 1080 degrees, added to the current angle
		// because the tween is relative.
		float endValue = 360 + 360 * rotationMultiplier * power;

		rect.DOLocalRotate(new Vector3(0f, 0f, endValue), duration, RotateMode.FastBeyond360).SetEase(Ease.InOutQuad).SetRelative();
	}

	public bool IsTrue()
	{
		// DeltaAngle wraps, so 350 against 10 counts as 20 degrees apart.
		return Mathf.Abs(Mathf.DeltaAngle (rotation, trueRotation)) < rotationRange;
	}
}
