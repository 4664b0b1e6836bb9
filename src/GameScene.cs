/*
 * Runs the in-game screen. Show turns the object on, brings up the bottom panel, the optional
 * footer, and the GUI panel with its pause menu, then reports itself shown to SceneManager at once
 * with no animation. Hide turns off touch, force-closes the keyboard and reports hidden the same
 * way; the level is only destroyed later, in OnHided.
 */
using UnityEngine;
using Norvaren;
using Managers;

public class GameScene : Scene {

	public LevelPanelController levelPanelController;
	public GameGUIPanel guiPanel;

	private GUIController gui;

	public override string GetSceneName() {
		return "Scene_Game";
	}

	public void Awake() {
		gui = GUIManager.Inst.controller;
	}

	public override void Show() {
		gameObject.SetActive(true);
		guiPanel.bottomPanel.Show();

		if (Config.DisableBannerAds) {
			gui.adsPanel.ShowFooter();
		}

		// Both the GUI panel and its pause menu are forced active, so they show whatever state
		// they were left in.
		if (!GUIManager.Inst.controller.gameScene.guiPanel.gameObject.activeSelf) {
			GUIManager.Inst.controller.gameScene.guiPanel.gameObject.SetActive(true);
		}

		if (!gui.gameScene.guiPanel.pauseMenu.gameObject.activeSelf) {
			gui.gameScene.guiPanel.pauseMenu.gameObject.SetActive(true);
		}	

		SceneManager.Inst.OnSceneShowed(typeof(GameScene));
	}

	public override void Hide() {
		Touchable = false;

		gui.gameScene.guiPanel.keyboard.HideForced();
		guiPanel.bottomPanel.Hide();

		if (Config.DisableBannerAds) {
			gui.adsPanel.HideFooter();
		}

		SceneManager.Inst.OnSceneHided(typeof(GameScene));
	}
		
	public override void OnShowed() {
		Touchable = true;

		LevelManager.Inst.OnLevelShowed(true);
	}

	public override void OnHided() {
		LevelManager.Inst.DestroyCurLevel();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Restarting or switching levels force-closes the on-screen keyboard so it does not stay open
	/// over the next level.
	/// </summary>
	public void OnLevelRestarted() {
		gui.gameScene.guiPanel.keyboard.HideForced();
	}

	public void OnLevelChanged() {
		gui.gameScene.guiPanel.keyboard.HideForced();
	}

	// platform depended
	public override void OnHardwareBackButtonPressed() {
		GUIManager.Inst.controller.gameScene.guiPanel.pauseMenu.OnClickMenuButton(); // show pause menu
	}

}
