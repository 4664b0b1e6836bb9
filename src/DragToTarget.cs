using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.Events;

[RequireComponent(typeof(Touchable))]
public class DragToTarget : ConditionBase, IEndDragHandler {

	public float distance;	
    public float doMove;    
    public float doFade = -1;
    public Vector2 doScale = Vector2.zero;

    [Header("On True Action")]
    public bool disableTouch = true;

	bool isChecked;
	bool isComplete;

	public override bool IsTrueCondition () {

		if (!isChecked) {
            // Only a true result is kept, so once on target later calls stay true even if the
            // object is moved again, while a miss is checked again on the next drop.
            isComplete = Vector2.Distance(rect.anchoredPosition, Vector2.zero) <= distance;
			isChecked = isComplete;
		}

		return isComplete;
	}

	public override void OnConditionTrueAction () {

		if (disableTouch) {
			adapter.touchable.DisableTouch ();	
		}

		// A negative doMove skips moving, zero snaps to the origin at once, and a positive value
		// tweens there over that many seconds.
		if (doMove >= 0) {
            if (doMove == 0) {
                rect.anchoredPosition = Vector2.zero;
            } else {
                rect.DOAnchorPos(Vector2.zero, doMove).SetEase(Ease.InSine);
            }
		}

        // -1 means no fade; any other value is the target alpha.
        if (doFade != -1) {
            adapter.image.DOFade(doFade, 0.5f).SetEase(Ease.InSine);
        }

        if (doScale != Vector2.zero) {
            rect.DOScale(new Vector3(doScale.x, doScale.y, 1), 0.5f).SetEase(Ease.InSine);
        }

        onTrueAction.Invoke();	
	}
    
	public void OnEndDrag (UnityEngine.EventSystems.PointerEventData eventData) {		
		CheckCondition();
	}

}
