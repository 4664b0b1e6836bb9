/*
 * Persists game progress and sound settings in PlayerPrefs and saves to disk after every write.
 * Level and stage states are stored as integers keyed by the object's name, and the audio and
 * music flags as 1 or 0.
 */
using UnityEngine;

public class PrefsManager : Singleton< PrefsManager > {
    readonly string continuLevelKey = "continue_level";
    readonly string audioVolumeKey = "s_audio";
    readonly string audioMusicKey = "s_music";
    


    public State GetStageState(Stage stage) {
        int savedState = PlayerPrefs.GetInt(stage.name, 0);
        // A missing key reads as 0 and maps to Locked, so levels and stages that were never saved
        // start locked.
        if(savedState == 0) {
            return State.Locked;
        }
        return (State)savedState;
    }

    public void SetStageState(Stage stage, State state) {
        PlayerPrefs.SetInt(stage.name, (int)state);

        Save();
    }

    public State GetLevelState(Level level) {
        int savedState = PlayerPrefs.GetInt(level.name, 0);
        if(savedState == 0) {
            return State.Locked;
        }
        return (State)savedState;
    }

    public void SetLevelState(Level level, State state) {
        PlayerPrefs.SetInt(level.name, (int)state);

        Save();
    }



    public int GetContinueLevelId() {
        // With no saved value, the game continues from level 1.
        return PlayerPrefs.GetInt(continuLevelKey, 1);
    }

    public void SetContinueLevelId(int id) {
        PlayerPrefs.SetInt(continuLevelKey, id);

        Save();
    }



    public bool IsAudioEnabled() {
        // Only a stored 1, or no stored value, counts as enabled.
        return PlayerPrefs.GetInt(audioVolumeKey, 1) == 1;
    }

    public void SetAudioVolume(bool value) {
        PlayerPrefs.SetInt(audioVolumeKey, value ? 1 : 0);

        Save();
    }

    public bool IsMusicEnabled() {
        return PlayerPrefs.GetInt(audioMusicKey, 1) == 1;
    }

    public void SetMusicVolume(bool value) {
        PlayerPrefs.SetInt(audioMusicKey, value ? 1 : 0);

        Save();
    }

    public void Save() {
        PlayerPrefs.Save();
    }

}
