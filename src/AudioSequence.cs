/*
 * Plays a list of clips one after another from a paused DOTween sequence. Awake gives each clip
 * its own AudioSource and reads sequenceString one character at a time as clip indices. It then
 * schedules one callback per entry at the summed lengths of the clips before it. Play stops every
 * source and restarts the sequence from the first entry.
 */
using UnityEngine;
using DG.Tweening;

public class AudioSequence : MonoBehaviour 
{
	public AudioClip[] sounds;
	public AudioSource[] audio;
	public string sequenceString;
	public int[] sequence;
	
	private float[] times;
	private Sequence	sequenceTween;
    private int			index;

	void Awake()
	{
		// When sounds is empty, audio must already hold sources with clips, because times is read
		// from them.
		if (sounds != null && sounds.Length > 0)
		{
			audio = new AudioSource[sounds.Length];
			for (int i = 0; i < audio.Length; i++)
			{
				audio[i] = gameObject.AddComponent<AudioSource>();
				audio[i].clip = sounds[i];
				audio[i].playOnAwake = false;
			}
		}

		times = new float[audio.Length];
		for (int i = 0; i < times.Length; i++)
			times[i] = audio[i].clip.length;

		sequence = new int[sequenceString.Length];
		for (int i = 0; i < sequenceString.Length; i++)
		{
			string s = sequenceString[i].ToString();
			// Every character must be a single digit indexing audio, or int.Parse throws; "021"
			// plays clips 0, 2 and 1.
			sequence[i] = int.Parse(s);
		}

		CreateSequence();
	}

	public void RestartSequence()
	{
	    index = 0;
	    sequenceTween.Restart();
	}

	public void CreateSequence()
	{
	    sequenceTween = DOTween.Sequence();
	    var insertDelay = 0f;
		foreach (int i in sequence)
	    {
		    // The callbacks share index to pick their clip, which is why RestartSequence resets it
		    // to 0. With lengths 1.0, 2.0 and 0.5 and sequence "012", they fire at 0, 1.0 and 3.0.
		    sequenceTween.InsertCallback(insertDelay, () =>
	        {
				var j = sequence[index]; 
				audio[j].Play();
			    index++;
		    });
		    insertDelay += times[i];
	    }
	    // Without auto-kill, the sequence survives completion and can be restarted by Play.
	    sequenceTween.SetAutoKill(false);
	    sequenceTween.Pause();
	}

	public void Play()
	{
    	Stop();
	    RestartSequence();
	}

	public void Stop()
	{
	    sequenceTween.Pause();
		foreach (AudioSource source in audio)
			source.Stop();
    }

	void Update () 
	{
		
	}
}
