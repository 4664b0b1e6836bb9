/*
 * Plays the GUI click sound as soon as the pointer is pressed, before it is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GUISoundButton : MonoBehaviour, IPointerDownHandler
{
	public void OnPointerDown(PointerEventData eventData)
  {
    SFXManager.Inst.PlayGUIClick();
  }
}
