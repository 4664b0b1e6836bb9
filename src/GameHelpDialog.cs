/*
 * Help dialog for the game scene. Its skip button logs a click, closes the panel and skips the
 * level.
 */
using UnityEngine;

public class GameHelpDialog : DialogBase
{
  public GameObject helpLamp;

  public override string GetName()
  {
    return "Dialog_GameHelp";
  }

  /// <summary>
  /// These `new` methods only replace the base ones when called through a GameHelpDialog reference.
  /// Both just call the base.
  /// </summary>
  new public void Show()
  {
    base.Show();
  }

  new public void Hide()
  { 
    base.Hide();
  }

  public void OnClickSkipButton()
  {
		AnalyticsManager.Inst.LogEvent("Clk_GameScene_Skip", "src", "Dialog_Help_GameScene");

    Hide();

    LevelManager.Inst.SkipLevel();
  }
}
