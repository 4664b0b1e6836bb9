/*
 * Two-state button that swaps its sprite. A pointer press flips the state, refreshes the image,
 * fires the UnityEvent for the new state and plays the click sound. SetState only updates the
 * state and the graphic, so setting it from code fires no events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIToggleButton : MonoBehaviour, IPointerDownHandler
{
  public bool state;
  public bool setNativeSize;

  public Image image;
  public Sprite onSprite;
  public Sprite offSprite;

  public UnityEngine.Events.UnityEvent onEnableClick;
  public UnityEngine.Events.UnityEvent onDisableClick;

	public void Toggle()
  {
    SetState(!state);
	}

  public void SetState(bool targetState)
  {
    state = targetState;

    RefreshGraphic();
  }

  private void RefreshGraphic()
  {
    image.sprite = state ? onSprite : offSprite;

    // Resizes the image to the new sprite's pixel size, for on and off sprites of different sizes.
    if (setNativeSize)
    {
			image.SetNativeSize();
    }
  }

	public void OnPointerDown(PointerEventData eventData)
	{
    Toggle();

    // The event is chosen after toggling, so turning the button on fires onEnableClick.
    if (state)
    {
      onEnableClick.Invoke();
    }
    else
    {
			onDisableClick.Invoke();
		}

    SFXManager.Inst.PlayGUIClick();
	}
}
