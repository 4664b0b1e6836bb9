/*
 * Builds a paused horizontal squash tween that Open plays with a sound. When the tween completes,
 * onDoorOpened runs; key and trigger setup pass through to the DoorTrigger.
 */
using UnityEngine;
using DG.Tweening;

public class DoorController: Element{
    public bool isRightSide;

	[HideInInspector]
	public DoorTrigger doorTrigger;
	private Tween openTween;

	public CallbackAction onDoorOpened;

	private void Awake()
	{
		// Pause keeps the tween from starting on creation, so it first runs when Open is called.
		openTween = rect.DOScaleX(0.15f, 1.2f)
			.SetEase(Ease.InOutBack)
			.OnComplete(OnOpened)
			.Pause();
	}

	public void Open()
	{
		openTween.Play();
		SFXManager.Inst.PlayDoorOpen ();
    }

	public void EnableTrigger()
	{
		doorTrigger.Enable ();
	}

	public void SetKey(Entity key)
	{
		doorTrigger.SetKey(key);
	}

	public void OnOpened()
	{
		onDoorOpened.Invoke ();
	} 
}
