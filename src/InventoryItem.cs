/*
 * An Entity that the player can move into the inventory by clicking it. Pickup asks the
 * InventoryManager singleton to accept the item. Only on success does it apply the pickup flags
 * and fire onPickup. The other On* methods wrap UnityEvents that are raised from outside, in this
 * file only from Pickup.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using UnityEngine.Events;

public class InventoryItem : Entity, IPointerClickHandler
{
	#region Vars
	public bool disableTouchOnPickup;
	/// <summary>
	/// When pickup is false, clicks still run the base click handling but never pick the item up.
	/// </summary>
	public bool pickup = true, removeOnPickup = true, draggable = true;
	public bool soundOnPickup = true, soundOnAction = true;
	/// <summary>
	/// With multiplePickup, pickup stays true after a successful pickup, so later clicks push the
	/// item again.
	/// </summary>
	public bool multiplePickup = false, keepRotation = false, fromSceneRotation = false, combinedItem = false;
	[Tooltip("Size for set Scale (by Height) on pickup")]
	public float pickupTargetSize;
	[Tooltip("Set Rotation Before Start Animation")]
	public float inventoryStartRotation;
	[Tooltip("Change Rotation in InventorySlot")]
	public float inventoryRotation;
	[Tooltip("Use this for set custom inventory scale based on image")]
	public float inventoryScale = 0;
	[Tooltip("Set this for custom inventory slot image")]
	public Sprite inventorySprite;

	public AudioClip customSound;
	public AudioSource customAudioSource;

	[Space(5)]
	public UnityEvent onPickup = new UnityEvent();
	public UnityEvent onAction = new UnityEvent();
	public UnityEvent onInventorySlotClick = new UnityEvent();
	public UnityEvent onInventorySlotActivate = new UnityEvent();
	public UnityEvent onInventorySlotDeactivate = new UnityEvent();
	#endregion

	#region Methods
	public void Pickup()
	{
		// When Push returns false, nothing changes and the item stays in the scene.
		if (Singleton<InventoryManager>.Inst.Push(this))
		{
			if (!multiplePickup) pickup = false;
			if (removeOnPickup) gameObject.SetActive(false);
			// Goes through Element.touchable, which logs an error if there is neither a Touchable
			// nor an image.
			if (disableTouchOnPickup) touchable = false;
			OnPickup();
		}
	}

	public void Remove()
	{
		Singleton<InventoryManager>.Inst.Remove(this);
	}

	public void DeactivateInventorySlot()
	{
		Singleton<InventoryManager>.Inst.DeactivateSlot(this);
	}
	#endregion

	#region Events
	/// <summary>
	/// Hides the base handler with new. Base click handling runs before the pickup check.
	/// </summary>
	public new void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
		if (pickup)
		{
			Pickup();
		}
	}
	#endregion

	#region Inverntory Events
	public void OnPickup()
	{
		// Only persistent listeners are counted. Listeners added in code fire only if at least one
		// persistent listener also exists.
		if (onPickup.GetPersistentEventCount() > 0)
			onPickup.Invoke();
	}

	public void OnAction()
	{
		if (onAction.GetPersistentEventCount() > 0)
			onAction.Invoke();
	}

	public void OnInventorySlotClick()
	{
		if (onInventorySlotClick.GetPersistentEventCount() > 0)
			onInventorySlotClick.Invoke();
	}

	public void OnInventorySlotActivate()
	{
		if (onInventorySlotActivate.GetPersistentEventCount() > 0)
			onInventorySlotActivate.Invoke();
	}

	public void OnInventorySlotDeactivate()
	{
		if (onInventorySlotDeactivate.GetPersistentEventCount() > 0)
			onInventorySlotDeactivate.Invoke();
	}
	#endregion
}
