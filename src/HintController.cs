/*
 * Tracks which hints are playing, so that a hint played with PlaySingle can hide the others first.
 * DisableAllHints hides every hint in the hints list and marks each one disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HintController : MonoBehaviour {

	public List<Hint> hints = null;

	List<Hint> playingHints = new List<Hint>(2);

    public void HideCurrentHint()
    {        
		HidePlayingHints ();
    }

	public void HidePlayingHints() {		
		if (playingHints != null && playingHints.Count > 0) {
			foreach (var hint in playingHints) {
				if (hint.isPlaying) {
					hint.Hide ();
				}				
			}

			// The list is emptied after hiding. AddPlayingHint does no duplicate check, so a hint
			// played twice appears twice until this runs.
			playingHints.Clear ();
		}
	}

	public void AddPlayingHint(Hint hint) {
		playingHints.Add (hint);
	}

    public void DisableAllHints()
    {
        foreach(var hint in hints)
        {
			if (hint.isPlaying) {
				hint.Hide ();
			}

			// Play and PlaySingle return at once once this is set, and nothing here clears it
			// again.
			hint.isDisabled = true;
        }
    }

}
