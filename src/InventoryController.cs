/*
 * Holds the inventory slot list and, on Awake, has the inventory manager cache a slot pickup
 * tween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Managers;

public class InventoryController : MonoBehaviour
{
	public List<InventorySlot> slots;

	public void Awake()
	{
		Singleton<InventoryManager>.Inst.CacheInventorySlotPickupTween();
	}
}
