/*
 * Game-scene HUD. It shows the level label and forwards button presses to the pause menu and the
 * dialog manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;

public class GameGUIPanel : MonoBehaviour
{
  public InventoryController inventoryController;
  public Keyboard keyboard;
  public GamePauseMenu pauseMenu;
  public GameBottomPanel bottomPanel;

	public Text levelNumber;

  public void SetLevelNumber(string levelId)
  {
    levelNumber.text = levelId;
  }

  public void ShowGameHelpDialog()
  {
    // The current scene's name is passed as the source of the help dialog.
    DialogManager.Inst.ShowGameHelpDialog(SceneManager.Inst.CurScene.GetSceneName());
  }

  public void OnClickMenuButton()
  {
    pauseMenu.OnClickMenuButton();
  }
}
