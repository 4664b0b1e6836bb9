/*
 * Manages one inventory slot. PushItem shows an item, locks the slot and runs a pickup tween: the
 * item grows, flies to a fixed world point, then settles into the slot, and the tween's completion
 * unlocks the slot. A click toggles an active state with a looping pulse, after the manager
 * deactivates its slots. A drag moves the container under the pointer. The shared state is item,
 * isLocked, isActive and draggable. Reset kills the tween and restores the sizes and positions
 * captured in Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Managers;

public class InventorySlot : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public RectTransform slotContainerTransform;

	public Touchable slotContainerTouchable;
	public Image slotItemImage;

	public RectTransform slotItemTransform;

	public Image slotLight;

	/// <summary>
	/// Container size captured in Awake; GetTargetScale fits items into it and Reset restores it.
	/// </summary>
	private Vector2 initSlotSize;

	private InventoryManager inventory;
	private InventoryItem item;

	public InventoryItem Item { get { return item; } }

	private bool isActive;
	public bool IsFree
	{
		get
		{
			return item == null && !isLocked;
		}
	}

	public bool IsActive
	{
		get { return isActive; }
	}

	/// <summary>
	/// The container stays hidden until an item is pushed, and the item rect starts at the slot's
	/// size.
	/// </summary>
	private void Awake()
	{
		this.slotContainerTransform.gameObject.SetActive(false);
		this.initSlotSize = this.slotContainerTransform.sizeDelta;
		this.slotItemTransform.sizeDelta = this.initSlotSize;
		this.inventory = Singleton<InventoryManager>.Inst;
	}

	public void PushItem(InventoryItem item)
	{
		// Locked first so clicks and drags are ignored until the pickup tween's OnComplete
		// unlocks.
		this.Lock();
		this.item = item;
		// A combined item is cloned whole under slotItemTransform with its InventoryItem disabled;
		// Reset destroys the first child there.
		if (item.combinedItem)
		{
			GameObject copy = Instantiate(item.gameObject);
			InventoryItem copyItem = copy.GetComponent<InventoryItem>();
			copyItem.enabled = false;
			copyItem.rect.SetParent(slotItemTransform, false);
			copyItem.rect.anchoredPosition = Vector2.zero;
			copy.SetActive(true);
		}
		else
		{
			Sprite sprite = !item.inventorySprite ? item.adapter.image.sprite : item.inventorySprite;
			slotItemImage.sprite = sprite;
			slotItemImage.color = Color.white;
			slotItemImage.SetNativeSize();
			Vector2 size;
			if (item.inventorySprite)
			{
				size = slotItemImage.sprite.rect.size;
				// Scale is the item sprite's longer side over the inventory sprite's, e.g. 200x100
				// against 50x40 gives 200/50 = 4.
				float scale = GetProportionalScale(item.image.sprite.rect.size, item.inventorySprite.rect.size);
				slotItemTransform.localScale = new Vector3(scale, scale, scale);
			}
			else
			{
				// Uses the item's on-screen size; Abs keeps a mirrored item, one with negative
				// scale, positive.
				size = new Vector2(Mathf.Abs(item.rect.sizeDelta.x * item.rect.localScale.x), Mathf.Abs(item.rect.sizeDelta.y * item.rect.localScale.y));
			}
			slotItemTransform.sizeDelta = size;
			slotItemImage.enabled = true;
		}
		// These angles feed CreatePushTween, which rotates only when the start or end angle is
		// nonzero.
		if (item.keepRotation)
		{
			item.inventoryRotation = item.transform.eulerAngles.z;
		}
		else if (item.fromSceneRotation)
		{
			item.inventoryStartRotation = item.transform.eulerAngles.z;
		}
		else
		{
			slotItemTransform.localRotation = Quaternion.identity;
		}
		float inventoryScale;
		// Zero means fit to the slot: 200x100 in a 100x100 slot gives 100/200 = 0.5.
		if (item.inventoryScale != 0)
		{
			inventoryScale = item.inventoryScale;
		}
		else
		{
			inventoryScale = GetTargetScale(slotItemTransform.sizeDelta);
		}
		// Peak scale of the pickup. pickupTargetSize sets the peak height directly; otherwise the
		// peak is capped at 900, e.g. a height of 600 gives 1200, so the scale becomes 900/600 =
		// 1.5.
		float maxScale = 2f;
		if (item.pickupTargetSize > 0)
		{
			maxScale = item.pickupTargetSize / slotItemTransform.sizeDelta.y;
		}
		else
		{
			float peakHeight = slotItemTransform.sizeDelta.y * maxScale;
			float maxHeight = 900f;
			if (peakHeight > maxHeight)
			{
				maxScale = maxHeight / slotItemTransform.sizeDelta.y;
			}
		}
		Vector2 targetWorldPos = new Vector2(-0.5f, 0.3f);
		// Starts the animation from where the item sits.
		this.slotContainerTransform.position = item.rect.position;
		this.slotContainerTransform.gameObject.SetActive(true);
		this.pickupTween = CreatePushTween(maxScale, inventoryScale, targetWorldPos, item.inventoryStartRotation, item.inventoryRotation);
	}

	private Tween pickupTween;
	/// <summary>
	/// The first phase scales the item over 0.7 s, with the move and the optional rotation joined
	/// at 0.5 s. After a 0.1 s pause the container returns to the slot while the item scales to
	/// invScale, 1.3 s in total.
	/// </summary>
	public Tween CreatePushTween(float maxScale, float invScale, Vector3 targetWorldPos, float startRotation = 0, float invRotation = 0)
	{
		Sequence sequence = DOTween.Sequence().Join(slotItemTransform.DOScale(maxScale, 0.7f).SetEase(Ease.OutQuad))
			.Join(slotContainerTransform.DOMove(targetWorldPos, 0.5f).SetEase(Ease.OutSine));
		if (startRotation != 0 || invRotation != 0)
		{
			// ChangeStartValue makes the rotation begin at startRotation whatever the current
			// angle.
			sequence.Join(slotItemTransform.DOLocalRotate(new Vector3(0f, 0f, invRotation), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine).ChangeStartValue(new Vector3(0f, 0f, startRotation)));
		}
		sequence.AppendInterval(0.1f).Append(slotContainerTransform.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.InCubic)).Join(slotItemTransform.DOScale(invScale, 0.5f)).OnComplete(() =>
		{
			this.Unlock();
			this.slotContainerTouchable.touchable = true;
		}).SetAutoKill(true);
		return sequence;
	}

	public void Reset()
	{
		// Killing the tween skips its OnComplete, so it cannot unlock the slot or re-enable touch
		// after the reset.
		if (pickupTween != null)
		{
			pickupTween.Kill();
		}
		// Runs before the item is cleared, because Deactivate calls back into the item.
		Deactivate();
		if (item)
		{
			// Only the first child is destroyed, which is where PushItem parents a combined-item
			// clone.
			if (slotItemTransform.childCount > 0)
			{
				Destroy(slotItemTransform.GetChild(0).gameObject);
			}
			item = null;
		}
		if (draggable)
		{
			draggable = false;
		}
		this.slotContainerTransform.gameObject.SetActive(false);
		this.slotContainerTransform.localPosition = Vector3.zero;
		this.slotContainerTransform.localScale = Vector3.one;
		this.slotContainerTransform.sizeDelta = this.initSlotSize;
		this.slotItemTransform.localPosition = Vector3.zero;
		this.slotItemTransform.localScale = Vector3.one;
		this.slotItemTransform.sizeDelta = this.initSlotSize;
		this.slotItemImage.color = Color.clear;
		this.slotItemImage.sprite = null;
		this.slotItemImage.enabled = false;
		this.slotContainerTouchable.touchable = false;
		this.Unlock();
	}

	private bool isLocked;

	private void Lock()
	{
		isLocked = true;
	}

	private void Unlock()
	{
		isLocked = false;
	}

	public void ToggleActive() { if (isActive) { Deactivate(); } else { Activate(); } }

	/// <summary>
	/// DOKill stops earlier tweens from stacking. The item nudges 5 units left and the container
	/// pulses between 1 and 1.1 in an endless yoyo. The item must be set here.
	/// </summary>
	private void Activate()
	{
		if (isActive)
		{
			return;
		}
		this.inventory.DeactivateSlots();
		this.slotLight.color = Color.white;
		this.slotItemTransform.DOKill();
		this.slotItemTransform.localPosition = Vector3.zero;
		this.slotItemTransform.DOLocalMoveX(-5f, 0.3f);
		this.slotContainerTransform.DOKill();
		this.slotContainerTransform.localScale = Vector3.one;
		this.slotContainerTransform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.3f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
		this.isActive = true;
		this.item.OnInventorySlotActivate();
	}

	/// <summary>
	/// Stops the pulse, snaps the scale to one and eases the item rect back to the centre.
	/// </summary>
	public void Deactivate()
	{
		if (!isActive)
		{
			return;
		}
		this.slotLight.color = Color.clear;
		this.slotItemTransform.DOKill();
		this.slotItemTransform.DOAnchorPos(Vector2.zero, 0.3f);
		this.slotContainerTransform.DOKill();
		this.slotContainerTransform.localScale = Vector3.one;
		this.isActive = false;
		this.item.OnInventorySlotDeactivate();
	}

	private float GetTargetScale(Vector2 startSize)
	{
		float scale;
		if (startSize.x >= startSize.y)
		{
			scale = initSlotSize.x / startSize.x;
		}
		else
		{
			scale = initSlotSize.y / startSize.y;
		}
		return scale;
	}

	/// <summary>
	/// Same fit as GetTargetScale but returns the size: 200x100 into 100x100 gives 100x50.
	/// </summary>
	private Vector2 GetTargetSize(Vector2 startSize)
	{
		float scale;
		if (startSize.x >= startSize.y)
		{
			scale = initSlotSize.x / startSize.x;
		}
		else
		{
			scale = initSlotSize.y / startSize.y;
		}
		return startSize * scale;
	}

	private float GetProportionalScale(Vector2 fromSize, Vector2 toSize)
	{
		float fromLongerSide = Mathf.Max(fromSize.x, fromSize.y);
		float toLongerSide = Mathf.Max(toSize.x, toSize.y);
		return fromLongerSide / toLongerSide;
	}

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayButton3Click();
    }

	public void OnPointerClick(PointerEventData eventData)
	{
		// Free or locked slots ignore clicks, so clicks do nothing during a pickup or a drag.
		if (IsFree || isLocked)
		{
			return;
		}
		ToggleActive();
		Item.OnInventorySlotClick();
	}

	private bool draggable;

	public void OnInitializePotentialDrag(PointerEventData eventData)
	{
		if (IsFree || isLocked || !Item.draggable)
		{
			draggable = false;
			// Clearing pointerDrag makes the EventSystem send no drag events for this press.
			eventData.pointerDrag = null;
		}
		else
		{
			draggable = true;
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!draggable)
		{
			return;
		}
		// Locks so a click fired during the drag is ignored, and disables touch while dragging.
		Lock();
		Activate();
		slotContainerTouchable.touchable = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!draggable)
		{
			return;
		}
		SetDraggedPosition(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!draggable)
		{
			return;
		}
		Unlock();
		// On release the container snaps back to the slot.
		slotContainerTransform.anchoredPosition = Vector2.zero;
		slotContainerTouchable.touchable = true;
	}

	private void SetDraggedPosition(PointerEventData data)
	{
		Vector3 position;
		// Projects the pointer onto this slot's rect plane with the press camera; if that fails,
		// the position is kept.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), data.position, data.pressEventCamera, out position))
		{
			slotContainerTransform.position = position;
		}
	}
}
