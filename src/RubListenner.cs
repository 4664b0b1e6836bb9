/*
 * Turns rubbing over this UI element into a progress value, and fires onAction once that value
 * reaches targetValue. Update decides whether rubbing counts, then passes mouse or moving-touch
 * positions to Check. Action can also switch off the adapter's touchable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RubListenner : Element, IPointerEnterHandler, IPointerExitHandler
{

	[Tooltip("Optional")]
	public Entity targetEntity;
	[Header("OnAction")]
	public bool disableTouch;

	[SerializeField]
	[Header("DEBUG")]
	float value;
	Vector2 prevPos;

	public float targetValue = 100;

	[Space(5)]
	public UnityEvent onAction = new UnityEvent();

	[SerializeField]
	bool hover;

	/// <summary>
	/// Progress as 0..1, e.g. value 40 with targetValue 100 gives 0.4.
	/// </summary>
	public float Percent
	{
		get
		{
			return Mathf.Clamp01(value / targetValue);
		}
	}

	void Action()
	{
		if(disableTouch && adapter.touchable != null)
		{
			adapter.touchable.touchable = false;
		}

		onAction.Invoke();

	}


	/// <summary>
	/// Progress is counted by position changes, not by distance: each new position inside the rect
	/// adds 1, so targetValue 100 needs 100 such samples. After the target is reached, there are no
	/// more increments and no second Action.
	/// </summary>
	void Check(Vector2 screenPos)
	{

		if(screenPos != prevPos)
		{

			prevPos = screenPos;

			var inRect = RectTransformUtility.RectangleContainsScreenPoint((RectTransform)transform, screenPos, Singleton<GUIManager>.Inst.camera);

			if (inRect && value < targetValue)
			{

				value++;

				if (value >= targetValue)
				{
					Action();
				}
			}
		}
	}

	void Update()
	{

		// Without a targetEntity, rubbing always counts; with one, it counts only while the
		// inventory's active item is that entity.
		bool valid = !targetEntity;

		if (!valid)
		{
			var isActiveItem = Singleton<InventoryManager>.Inst.IsActiveItemEquals ((InventoryItem)targetEntity);
			if (isActiveItem)
			{
				valid = true;

			}
		}

		if (valid)
		{
			
			if (Const.isDesktop)
			{

				// hover is set by the pointer enter and exit handlers, so the mouse must be held
				// down over the element.
				if (hover && Input.GetKey(KeyCode.Mouse0))
				{
					Check(Input.mousePosition);
				}


			}
			else
			{
				// Only a moving finger rubs: touches share prevPos, so fingers resting at different
				// spots would otherwise count every frame.
				var touches = Input.touches;
				for (int i = 0; i < touches.Length; i++)
				{
					var touch = touches [i];
					if (touch.phase == TouchPhase.Moved)
						Check(touch.position);
				}
			}
		}

	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		hover = true;
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		hover = false;
	}
}
