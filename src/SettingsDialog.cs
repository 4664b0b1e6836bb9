/*
 * Settings dialog with a single music switch. The label shows "X" when music is enabled and is
 * empty when it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialog : DialogBase
{
  private const string yesSymbol = "X";
  private const string noSymbol = "";

  public Text soundValue;

  public override string GetName()
  {
    return "Dialog_Settings";
  }

  public override void Show()
  {
    base.Show();

    // The label is refreshed on every Show, so changes made elsewhere appear when the dialog
    // reopens.
    soundValue.text = PrefsManager.Inst.IsMusicEnabled() ? yesSymbol : noSymbol;
  }

	public void OnClickSoundButton()
	{
    // Each click computes the new state by inverting the stored preference. The label and the
    // audio call use that one value.
    bool isMusicEnabled = !PrefsManager.Inst.IsMusicEnabled();

    soundValue.text = isMusicEnabled ? yesSymbol : noSymbol;

    if (isMusicEnabled)
    {
      AudioManager.Inst.SetMusicVolume(true);
    }
    else
    {
      AudioManager.Inst.SetMusicVolume(false);
    }
	}
}
