/*
 * Plays SFXManager's simple-hit sound on pointer down, pointer up, drag begin or drag end, each
 * gated by its own flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SoundSimpleHitTouchListener : Element, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IPointerUpHandler
{
    #region Variables Scene
    /// <summary>
    /// With the defaults, a tap plays the sound twice, once on down and once on up, and the drag
    /// sounds are off.
    /// </summary>
    public bool onBeginDrag;
    public bool onEndDrag;
    public bool onTouchDown = true;
    public bool onTouchUp = true;
    #endregion
    #region Fucntion Scene
    public void PlaySound()
    {
        // Every trigger plays the same sound through the shared SFXManager instance.
        SFXManager.Inst.PlayGameSimpleHit();
    }
    #endregion
    #region System Event
    public void OnPointerDown(PointerEventData eventData)
    {
        if (onTouchDown)
            PlaySound();
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (onTouchUp)
            PlaySound();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag)
            PlaySound();
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag)
            PlaySound();
    }
    #endregion
}
