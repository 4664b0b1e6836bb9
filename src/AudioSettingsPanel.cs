/*
 * Connects the sound and music toggles to AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettingsPanel : MonoBehaviour
{
	public GUIToggleButton audioVolumeButton;
	public GUIToggleButton musicVolumeButton;
	public Image musicButtonTouchImage;
	
	public void OnClickAudioButton(bool value)
	{
        Singleton<AudioManager>.Inst.SetAudioVolume(value);

        // While all sound is off, the music button's image stops taking touches, so music cannot
        // be toggled on its own.
        musicButtonTouchImage.raycastTarget = value;

		Refresh();
	}

	public void OnClickMusicButton(bool value)
	{
        Singleton<AudioManager>.Inst.SetMusicVolume(value);
	}

	public void Refresh()
	{
        bool volumeOn = Singleton<AudioManager>.Inst.GetAudioVolume();
        bool musicOn = Singleton<AudioManager>.Inst.GetMusicVolume();

		audioVolumeButton.SetState(volumeOn);
		// Music shows as on only when sound and music are both on.
		musicVolumeButton.SetState(volumeOn && musicOn);
	}
}
