/*
 * Snaps a horizontal ScrollRect to one of count evenly spaced items. A drag that ends more than
 * stepSens pixels from where it started moves one item left or right, clamped to the ends. Update
 * then eases the normalized position toward that item until it is approximately reached. Starting
 * a drag stops the easing, and a change of item is reported to the stages screen as a 1-based id.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

	public int count;
	public float stepSens;

	private int index;
	private ScrollRect scroll;
	private bool lerp;
	private float target;

	void Start() {
		scroll = gameObject.GetComponent<ScrollRect>();
		scroll.inertia = false;
		target = 0;
		lerp = true;
	}

	void Update() {
		if (lerp) {
			scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, target, 10 * scroll.elasticity * Time.deltaTime);
			if (Mathf.Approximately(scroll.horizontalNormalizedPosition, target)) {
				lerp = false;
			}
		}
	}

	public void OnBeginDrag(PointerEventData eventData) {
		lerp = false;
	}

	public void OnEndDrag(PointerEventData eventData) {
		
		if (scroll.horizontal) {
			
			var dif = (eventData.position.x - eventData.pressPosition.x);
			var newIndex = index;

			if (dif < -stepSens) {
				if (index < count-1) {
					newIndex++;
				}
			} else if (dif > stepSens) {
				if (index > 0) {
					newIndex--;
				}
			}

			if (newIndex != index) {
				SetActiveItem(newIndex);
				OnActiveItemChanged();
			} else {
				lerp = true;
			}
		}
	}
		
	public void OnScrollBarPointerDown (BaseEventData data) {
		lerp = false;
	}

	public void SetActiveItem(int targetItemIndex) {
		if (index != targetItemIndex) {
			index = targetItemIndex;
			// Items spread evenly over 0..1: with count 5, index 2 gives target 2 / 4 = 0.5.
			target = index / (float) (count - 1);
		}

		lerp = true;
	}

	public void OnActiveItemChanged() {
		GUIManager.Inst.controller.stages.SetCurItemId(index+1);
	}

}
