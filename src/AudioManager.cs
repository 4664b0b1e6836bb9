/*
 * Treats sound and music as on/off switches: the listener volume or background music volume is set
 * to 1 or 0, and the choice is saved through PrefsManager, which the getters read back.
 */
using UnityEngine;


public class AudioManager : Singleton<AudioManager> {

    public void SetAudioVolume( bool value ) {
        AudioListener.volume = ( value ) ? 1 : 0;
        PrefsManager.Inst.SetAudioVolume( value );
    }

    public void SetMusicVolume( bool value ) {
        SFXManager.Inst.SetBgVolume( ( value ) ? 1 : 0 );
        PrefsManager.Inst.SetMusicVolume( value );
    }

    public bool GetAudioVolume() {
        return PrefsManager.Inst.IsAudioEnabled();
    }

    public bool GetMusicVolume() {
        return PrefsManager.Inst.IsMusicEnabled();
    }

    /// <summary>
    /// Reapplies only the saved music setting; the listener volume is left as it is.
    /// </summary>
    public void UpdateVolumeFromPrefs() {
        SFXManager.Inst.SetBgVolume( ( PrefsManager.Inst.IsMusicEnabled() ) ? 1 : 0 );
    }
}
