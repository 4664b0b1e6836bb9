/*
 * Opens the shared Keyboard from the game scene's GUI panel. On pointer down it may reload its own
 * password and event into the keyboard. It then converts its world position into the keyboard
 * group's parent space, adds an offset and calls Show with that point and a start scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class KeyboardButton : Touchable, IPointerDownHandler {

    [Header("PASSWORD")]
    public string password;

    [Space(5)]
    public bool resetOnShow;
    public Vector2 iconOffset;
    public Vector3 keyboardScale;

    Keyboard keyboard;

    [Space(5)]
    public UnityEvent onSuccess = new UnityEvent();

    /// <summary>
    /// Every button shares one Keyboard, and each Awake loads that button's password into it.
    /// Unless resetOnShow is set, the keyboard keeps whichever password was loaded last.
    /// </summary>
    void Awake() {
        keyboard = GUIManager.Inst.controller.gameScene.guiPanel.keyboard;
        ResetKeyboard();
    }

    void ResetKeyboard() {
        keyboard.Reset();
        keyboard.Set(password, onSuccess);

        // Zero values take defaults: an offset of (-0.5, 0.5) and a 0.1 start scale.
        if (iconOffset == Vector2.zero) {
            iconOffset = new Vector2(-0.5f, 0.5f);
        }

        if (keyboardScale == Vector3.zero) {
            keyboardScale = new Vector3(0.1f, 0.1f, 1f);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {

        if (resetOnShow) {        
            ResetKeyboard();
        }
        
        Vector3 screenPoint = RectTransformUtility.WorldToScreenPoint(eventData.pressEventCamera, worldPos);
        Vector2 uiPos;

        // The point is expressed in the same parent space that Show uses for keyboardGroup's
        // anchoredPosition, so the panel grows out of the button.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GUIManager.Inst.controller.gameScene.guiPanel.keyboard.keyboardGroup.transform.parent.GetComponent<RectTransform>(), screenPoint, eventData.pressEventCamera, out uiPos);
                        
        uiPos = uiPos + iconOffset;
        keyboard.Show(this, uiPos, keyboardScale);
    }
}
