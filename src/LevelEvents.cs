/*
 * Exposes inventory and sound-manager calls as public instance methods on a component, the form
 * that Unity inspector events can target. LevelController requires this component on its object.
 */
using UnityEngine;

public class LevelEvents : MonoBehaviour
{
    public void InventoryDeactivateActiveSlot()
    {
        Singleton<InventoryManager>.Inst.DeactivateActiveSlot ();
    }
	

    public void InventoryRemoveActiveItem()
    {
        Singleton<InventoryManager>.Inst.RemoveActiveItem ();
    }

    public bool InventoryIsFull()
    {
        return Singleton<InventoryManager>.Inst.IsFull;
    }

	/// <summary>
	/// Takes the clip as an argument, so an inspector event can pass the sound to play.
	/// </summary>
	public void PlaySoundCustom(AudioClip audioClip)
	{
		SFXManager.Inst.PlayCustomSound (audioClip);
	}

    public void PlaySoundSimpleHit()
    {
        SFXManager.Inst.PlayGameSimpleHit ();
    }

    public void PlaySoundPuzzleFadeIn()
    {
        SFXManager.Inst.PlayPuzzleFadeIn ();
    }

    public void PlaySoundPuzzleFadeOut()
    {
        SFXManager.Inst.PlayPuzzleFadeOut ();
    }

    public void PlaySoundPuzzleSolution()
    {
        SFXManager.Inst.PlayPuzzleSolution ();
    }
}
