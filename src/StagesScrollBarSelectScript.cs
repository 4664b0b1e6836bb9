/*
 * Maps a press on a horizontal bar to one of count equal segments and selects that stage by a
 * 1-based id.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StagesScrollBarSelectScript : MonoBehaviour, IPointerDownHandler {

    public int count = 0;

    public void OnPointerDown(PointerEventData eventData) {
        Vector2 localCursor;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out localCursor);

        // Assumes a centred pivot, so local x runs from -width/2 to +width/2. For width 400 and x
        // 50, (50+200)/400 = 0.625, and with count 4 that gives 0.625/0.25 = 2.5, floored to 2,
        // which selects id 3.
        float normalized = (localCursor.x + (transform as RectTransform).sizeDelta.x / 2) / (transform as RectTransform).sizeDelta.x;

        int selectedIndex = Mathf.FloorToInt (normalized / (1.0f / count));
        // The clamp keeps presses on the outer edge within 0 to count-1.
        selectedIndex = Mathf.Clamp (selectedIndex, 0, count - 1);

        Singleton<GUIManager>.Inst.controller.stages.SetCurItemId(selectedIndex + 1);
    }
}
