/*
 * Plays the game's sound effects and two background tracks, using audio sources created on the one
 * shared instance. Awake adds a source for each assigned clip, plus two sources whose clips are
 * set per call, so each Play method only triggers an existing source. Background music and level
 * ambience fade in and out with DOTween and are scaled by a multiplier that only SetBgVolume sets.
 * Until SetBgVolume is called the multiplier is 0, so those fades reach silence.
 */
using UnityEngine;
using DG.Tweening;

public class SFXManager : Singleton<SFXManager>
{
    const string instanceObjectName = "_SFXManager";

    [Header("Volume")]
    [Range(0f, 1f)]
    public float bgMusicMaxVolume;
    float bgVolumeMultiplier;
    
    [Header("GUI")]
    public AudioClip bgMusic;
    public AudioClip guiClick;
    public AudioClip buttonClick2;
    public AudioClip buttonClick3;

    [Header("Game")]
    public AudioClip levelSuccess;
    public AudioClip levelChange;
    public AudioClip levelChange1;
    public AudioClip doorOpen;

    [Header("Game Other")]
    public AudioClip gameSimpleHit;
    public AudioClip inventoryPickup;
    public AudioClip hintShow;
    public AudioClip puzzleFadeIn;
    public AudioClip puzzleFadeOut;
    public AudioClip puzzleSolution;
    

    AudioSource bgMusicAudio;
    AudioSource bgLevelAudio;
    AudioSource guiClickAudio;
    AudioSource buttonClick2Audio;
    AudioSource buttonClick3Audio;
    AudioSource levelSuccessAudio;
    AudioSource levelChangeAudio;
    AudioSource levelChange1Audio;
    AudioSource doorOpenAudio;
    AudioSource gameSimpleHitAudio;
    AudioSource inventoryPickupAudio;
    AudioSource hintShowAudio;
    AudioSource puzzleFadeInAudio;
    AudioSource puzzleFadeOutAudio;
    AudioSource puzzleSolutionAudio;
    AudioSource inventoryCustomAudio;
    AudioSource customAudio;

    /// <summary>
    /// Each clip field is copied into its source here, so assigning another clip to a field after
    /// Awake does not change what its Play method plays. Both background sources start at volume 0
    /// so their first play fades in from silence.
    /// </summary>
    public new void Awake()
    {
        bgMusicAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        bgMusicAudio.clip = bgMusic;
        bgMusicAudio.loop = true;
        bgMusicAudio.volume = 0f;
        bgLevelAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        bgLevelAudio.loop = true;
        bgLevelAudio.volume = 0f;
        bgLevelAudio.playOnAwake = false;
        guiClickAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        guiClickAudio.clip = guiClick;
        guiClickAudio.playOnAwake = false;
        buttonClick2Audio = gameObject.AddComponent<UnityEngine.AudioSource>();
        buttonClick2Audio.clip = buttonClick2;
        buttonClick2Audio.playOnAwake = false;
        buttonClick3Audio = gameObject.AddComponent<UnityEngine.AudioSource>();
        buttonClick3Audio.clip = buttonClick3;
        buttonClick3Audio.playOnAwake = false;
        levelSuccessAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        levelSuccessAudio.clip = levelSuccess;
        levelSuccessAudio.playOnAwake = false;
        levelChangeAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        levelChangeAudio.clip = levelChange;
        levelChangeAudio.playOnAwake = false;
        levelChange1Audio = gameObject.AddComponent<UnityEngine.AudioSource>();
        levelChange1Audio.clip = levelChange1;
        levelChange1Audio.playOnAwake = false;
        doorOpenAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        doorOpenAudio.clip = doorOpen;
        doorOpenAudio.playOnAwake = false;
        gameSimpleHitAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        gameSimpleHitAudio.clip = gameSimpleHit;
        gameSimpleHitAudio.playOnAwake = false;
        inventoryPickupAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        inventoryPickupAudio.clip = inventoryPickup;
        inventoryPickupAudio.playOnAwake = false;
        hintShowAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        hintShowAudio.clip = hintShow;
        hintShowAudio.playOnAwake = false;
        puzzleFadeInAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        puzzleFadeInAudio.clip = puzzleFadeIn;
        puzzleFadeInAudio.playOnAwake = false;
        puzzleFadeOutAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        puzzleFadeOutAudio.clip = puzzleFadeOut;
        puzzleFadeOutAudio.playOnAwake = false;
        puzzleSolutionAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        puzzleSolutionAudio.clip = puzzleSolution;
        puzzleSolutionAudio.playOnAwake = false;
        // These two sources get no clip now; PlayInventoryCustomSound and PlayCustomSound set one
        // on each call.
        inventoryCustomAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        inventoryCustomAudio.playOnAwake = false;
        customAudio = gameObject.AddComponent<UnityEngine.AudioSource>();
        customAudio.playOnAwake = false;
    }

    public void PlayBgMusic()
    {
        // A pause still fading out is stopped, so its completion can't pause the music again.
        bgMusicAudio.DOKill();
        bgMusicAudio.Play();
        bgMusicAudio.DOFade(bgMusicMaxVolume * bgVolumeMultiplier, 0.5f);
    }

    public void PauseBgMusic()
    {
        // The source is paused only after the 0.5-second fade reaches 0, so it keeps its playback
        // position for the next PlayBgMusic.
        bgMusicAudio.DOFade(0, 0.5f).OnComplete(bgMusicAudio.Pause);
    }

    /// <summary>
    /// Picks one of three cases by the clip the source already holds: none, the same clip, or a
    /// different one. A different clip fades out over 0.25 seconds and is then stopped, unloaded
    /// and cleared. The callback then calls this method again, which takes the empty branch and
    /// fades the new clip in over 1 second.
    /// </summary>
    public void PlayLevelBg(AudioClip clip)
    {
        float fadeDuration = 1f;
        if (bgLevelAudio.clip == null)
        {
            bgLevelAudio.clip = clip;
            bgLevelAudio.Play();
            // Resetting volume to 0 after Play makes the fade start from silence, whatever volume
            // an earlier call or SetBgVolume left.
            bgLevelAudio.volume = 0f;
            bgLevelAudio.DOFade(bgVolumeMultiplier, fadeDuration).SetEase(Ease.OutSine);
        }
        else if (bgLevelAudio.clip == clip)
        {
            // A fade still running is finished first, so a pending pause pauses now and is
            // resumed below instead of pausing the ambience after it.
            bgLevelAudio.DOKill(true);
            if (bgLevelAudio.isPlaying)
            {
                // Two Yoyo loops fade to 0.4 and back to the starting volume. With a multiplier of
                // 0.8, the volume goes from 0.8 to 0.4 over 0.5 seconds and returns to 0.8 over
                // the next 0.5.
                bgLevelAudio.DOFade(0.4f, fadeDuration / 2).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine);
            }
            else
            {
                // A paused or stopped source restarts and fades up to the multiplier, the same as
                // the empty case.
                bgLevelAudio.Play();
                bgLevelAudio.volume = 0f;
                bgLevelAudio.DOFade(bgVolumeMultiplier, fadeDuration).SetEase(Ease.OutSine);
            }
        }
        else
        {
            bgLevelAudio.DOFade(0, 0.25f).OnComplete(() =>
            {
                bgLevelAudio.Stop();
                bgLevelAudio.clip.UnloadAudioData();
                bgLevelAudio.clip = null;
                PlayLevelBg(clip);
            });
        }
    }

    public void PauseLevelBg()
    {
        // Pauses rather than stops, so the clip stays assigned and a later PlayLevelBg with the
        // same clip resumes it through the not-playing branch.
        bgLevelAudio.DOFade(0, 0.3f).SetEase(Ease.OutSine).OnComplete(bgLevelAudio.Pause);
    }

    /// <summary>
    /// The target volume is a fixed 1.0 and is not scaled by the background multiplier. DOKill
    /// first stops any pending PauseAudio fade, whose completion would otherwise pause the source
    /// again.
    /// </summary>
    public void PlayAudio(AudioSource audio, float fadeDuration)
    {
        audio.DOKill();
        audio.Play();
        audio.DOFade(1.0f, fadeDuration).SetEase(Ease.OutSine);
    }

    public void PauseAudio(AudioSource audio, float fadeDuration)
    {
        audio.DOFade(0, fadeDuration).SetEase(Ease.OutSine).OnComplete(audio.Pause);
    }

    /// <summary>
    /// Applies at once, without a fade. With bgMusicMaxVolume 0.5 and volume 0.6, ambience becomes
    /// 0.6 and music 0.3.
    /// </summary>
    public void SetBgVolume(float volume)
    {
        bgVolumeMultiplier = volume;
        bgLevelAudio.volume = bgVolumeMultiplier;
        bgMusicAudio.volume = bgMusicMaxVolume * bgVolumeMultiplier;
    }

    /// <summary>
    /// One source is reused, so each call replaces the clip and starts it, cutting off any sound
    /// left from the previous call. PlayCustomSound works the same way on its own source.
    /// </summary>
    public void PlayInventoryCustomSound(AudioClip audioClip)
    {
        inventoryCustomAudio.clip = audioClip;
        inventoryCustomAudio.Play();
    }

    public void PlayCustomSound(AudioClip audioClip)
    {
        customAudio.clip = audioClip;
        customAudio.Play();
    }

    /// <summary>
    /// Each of these plays the clip fixed in Awake, and calling one while it sounds restarts it
    /// from the start.
    /// </summary>
    public void PlayGUIClick()
    {
        guiClickAudio.Play();
    }

    public void PlayButton2Click()
    {
        buttonClick2Audio.Play();
    }

    public void PlayButton3Click()
    {
        buttonClick3Audio.Play();
    }

    public void PlayLevelSuccess()
    {
        levelSuccessAudio.Play();
    }

    public void PlayLevelChange()
    {
        levelChangeAudio.Play();
    }

    public void PlayLevelChange1()
    {
        levelChange1Audio.Play();
    }

    public void PlayDoorOpen()
    {
        doorOpenAudio.Play();
    }

    public void PlayGameSimpleHit()
    {
        gameSimpleHitAudio.Play();
    }

    public void PlayInventoryPickup()
    {
        inventoryPickupAudio.Play();
    }

    public void PlayHintShow()
    {
        hintShowAudio.Play();
    }

    public void PlayPuzzleFadeIn()
    {
        puzzleFadeInAudio.Play();
    }

    public void PlayPuzzleFadeOut()
    {
        puzzleFadeOutAudio.Play();
    }

    public void PlayPuzzleSolution()
    {
        puzzleSolutionAudio.Play();
    }

    public void PlayPuzzleSolutionDelayed(float delay)
    {
        // The delay is in seconds, and the clip plays on the same source as PlayPuzzleSolution.
        puzzleSolutionAudio.PlayDelayed(delay);
    }

    //This is a pretty simple Singleton.
    public static SFXManager Inst { get { return getInstance(); } }
    /// <summary>
    /// Inst and this method both forward to the Singleton lookup with the fixed name _SFXManager.
    /// </summary>
    public static new SFXManager getInstance()
    {
        return Singleton<SFXManager>.getInstance(instanceObjectName);
    }
}
