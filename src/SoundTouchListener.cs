/*
 * Plays a sound on pointer down, pointer up, drag begin or drag end, each gated by a flag that can
 * also be changed at runtime. Awake picks the sound source once: customAudio if assigned, else the
 * sound clip through SFXManager, else the component's audio property.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SoundTouchListener : Element, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IPointerUpHandler 
{
    #region Variables Scene
    [Space(5)]
    public AudioClip sound;
    public bool onBeginDrag;
    public bool onEndDrag;
    public bool onTouchDown = true;
    public bool onTouchUp = true;

    public AudioSource customAudio;

    bool playCustomAudio;
    bool playInSFXManager;
    #endregion

    #region Function MonoBehaviour
    void Awake()
    {
        // customAudio takes priority over sound. The choice is made only here, so assigning either
        // field after Awake does not change the source.
        if (customAudio)
            playCustomAudio = true;
        else if (sound)
            playInSFXManager = true;
    }

    #endregion
    #region Fucntion Scene
    public void PlaySound()
    {
        if (playInSFXManager)
            SFXManager.Inst.PlayCustomSound(sound);
        else if (playCustomAudio)
        {
            customAudio.Play();
        }
        else
        {
            // audio is used only when neither customAudio nor sound was set at Awake.
            audio.Play();
        }
    }

    /// <summary>
    /// These single-bool setters have a form that can be bound to UnityEvents in the Inspector.
    /// </summary>
    public void SetOnTouchDown(bool value)
    {
        onTouchDown = value;
    }

    public void SetOnTouchUp(bool value)
    {
        onTouchUp = value;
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
