/*
 * On Awake, mutes audio and music in AudioManager when the saved preferences turn them off, and
 * caches the ImageMaterialHack component. IsNewGame treats level 2 still being locked as a fresh
 * save.
 */
using UnityEngine;

public class GameManager : Singleton< GameManager > {
    public ImageMaterialHack imageMaterialHack;

    public bool startLevelFromMenu = false;

    void Awake() {
        if( !Singleton< PrefsManager >.Inst.IsAudioEnabled() ) {
            Singleton< AudioManager >.Inst.SetAudioVolume(false);
        }
        if( !Singleton< PrefsManager >.Inst.IsMusicEnabled() ) {
            Singleton< AudioManager >.Inst.SetMusicVolume(false);
        }

        imageMaterialHack = GameObject.Find("ImageMaterialHack").GetComponent<ImageMaterialHack>();
    }

    public bool IsNewGame() {
        return Singleton< LevelManager >.Inst.GetLevel(2).state == State.Locked;
    }
}
