/*
 * Flips a boolean each time the cell is pressed, shows it by making its image fully opaque or
 * transparent, and plays a sound.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Cell014 : Element, ICheck, IPointerDownHandler
{
    public bool value;
    public bool trueValue;
    public AudioClip toogleSound;
    public UnityAction onToogle ;

    private void Awake()
    {
        UpdateImage();
    }

    private void UpdateImage()
    {
        image.SetAlpha(value ? 1 : 0);
    }

    private void Toggle()
    {
        value = !value;
        UpdateImage();

        // onToogle fires only when the new value equals trueValue, so toggling away from it stays
        // silent; it must be assigned before any press.
        if (IsTrue())
            onToogle();

        SFXManager.Inst.PlayCustomSound(toogleSound);
    }

    public bool IsTrue()
    {
        return value == trueValue;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Toggle();
    }
}
