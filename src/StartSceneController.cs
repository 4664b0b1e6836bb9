/*
 * Boots the game from the start scene. In the editor it may turn on edit-level mode; it then sets
 * mobile screen options, debug panels and DOTween, and picks the first scene: edit mode, a debug
 * level or the main menu. It force-activates the GUI panels and dialogs and requests every
 * manager, then turns the dialogs off again. With a LoadingScene present, that shutdown and hiding
 * the loading screen are spread over the first Update frames; without one, Start does the shutdown
 * at once.
 */
using UnityEngine;
using Managers;
using DG.Tweening;
using SceneManager = Managers.SceneManager;

public class StartSceneController : MonoBehaviour {
	private GUIController gui;

	private LoadingScene loadingScene;
	private bool isTimerActive;
	private int frame;

	private void Awake() {
        // Edit-level mode turns on only in the editor, and only when the develop panel exists and
        // is active.
        if (Const.isEditor) {
			Singleton<AnalyticsManager>.Inst.Init();

			if (Singleton<GUIManager>.Inst.controller.developPanel && Singleton<GUIManager>.Inst.controller.developPanel.gameObject.activeSelf) {
				Config.EditLevelMode = true;
				Log.tag("GameListenner", "Config.EditLevelMode: {0}", Config.EditLevelMode);
			}
        } 

		Singleton<AnalyticsManager>.Inst.EndLogEvent("ActiveScene_Loading");

		if (!Const.isEditor && Const.isMobile) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.targetFrameRate = 60;
		}
		
		Singleton<GameManager>.Inst.imageMaterialHack.UpdateMainImages ();
		
		bool isDebug = Config.Debug;
		// The fps counter and the debug panel both follow Config.Debug.
		Singleton<GUIManager>.Inst.controller.debugPanel.fpsCounter.SetActive(isDebug);
		Singleton<GUIManager>.Inst.controller.debugPanel.gameObject.SetActive(isDebug);

		DOTween.Init();

		// Edit mode takes priority, and a debug level is used only when Debug is on and the level
		// is above 0. Otherwise the main menu and dialogs are initialized before switching to the
		// main menu scene.
		if (Config.EditLevelMode) {
			EnableEditLevelMode();
		} else if (Config.Debug && Config.DebugLevel > 0) {
			Singleton<Managers.SceneManager>.Inst.ChangeScene(Config.DebugLevel);
        } else {
			Singleton<GUIManager>.Inst.controller.mainMenu.Initialize();
			Singleton<GUIManager>.Inst.controller.dialogController.Initialize();
			Singleton<Managers.SceneManager>.Inst.ChangeScene(typeof(MainMenuScene));
		}
		
		// Must run before InitializeObjects and Start, which decide how the loading screen is
		// hidden.
		loadingScene = GetLoadingScene();

		InitializeObjects();

		Singleton<AudioManager>.Inst.UpdateVolumeFromPrefs();
		SFXManager.Inst.PlayBgMusic();
	}

	public void Start() {
		// With a loading screen, the dialog shutdown waits for Update so the dialogs stay active
		// for a frame. Without one, it happens here.
		if(loadingScene) {
			isTimerActive = true;
		} else {
			DisableRequiredObjects();
		}
	}

	private void EnableEditLevelMode() {
		// Runs only while the game scene is hidden. It needs an active object named PanelLevels
		// with a LevelController below it, and labels the level number from the first one found.
		if (!Singleton<GUIManager>.Inst.controller.gameScene.gameObject.activeSelf) {
			Singleton<GUIManager>.Inst.controller.menuPanel.gameObject.SetActive(false);
			Singleton<GUIManager>.Inst.controller.gameScene.gameObject.SetActive(true);
			Singleton<GUIManager>.Inst.controller.gameScene.Touchable = true;

			Singleton<GUIManager>.Inst.controller.gameScene.guiPanel.bottomPanel.Show();
			LevelController currentLevel = GameObject.Find ("PanelLevels").GetComponentInChildren<LevelController>();

			Singleton<GUIManager>.Inst.controller.gameScene.guiPanel.SetLevelNumber (currentLevel.levelId.ToString());
		}
	}

	public LoadingScene GetLoadingScene() {
		GameObject go = GameObject.Find("LoadingCanvas");

		// Returns null when no active LoadingCanvas exists. If one exists, it needs at least one
		// child, since GetChild(0) throws on an empty transform.
		if (go) {
			return go.transform.GetChild(0).GetComponent<LoadingScene>();
		}

		return null;
	}

	private void InitializeObjects() {
		gui = Singleton<GUIManager>.Inst.controller;

		// Activating each inactive panel and dialog runs its Awake now, so it is set up before
		// use; objects that are already active are left alone.
		if (!gui.loadingPanel.gameObject.activeSelf) {
			gui.loadingPanel.gameObject.SetActive(true);
		}

		if (!gui.stages.gameObject.activeSelf) {
			gui.stages.gameObject.SetActive(true);
		}

		if (!gui.levels.gameObject.activeSelf) {
			gui.levels.gameObject.SetActive(true);
		}

		if (!gui.dialogController.gameObject.activeSelf) {
			gui.dialogController.gameObject.SetActive(true);
		}
		
		if (!gui.dialogController.customDialog.gameObject.activeSelf) {
			gui.dialogController.customDialog.gameObject.SetActive(true);
		}
		if (!gui.dialogController.gameHelpDialog.gameObject.activeSelf) {
			gui.dialogController.gameHelpDialog.gameObject.SetActive(true);
		}
		if (!gui.dialogController.moreGamesDialog.gameObject.activeSelf) {
			gui.dialogController.moreGamesDialog.gameObject.SetActive(true);
		}
		if (!gui.dialogController.settingsDialog.gameObject.activeSelf) {
			gui.dialogController.settingsDialog.gameObject.SetActive(true);
		}
		if (!gui.dialogController.rateUsDialog.gameObject.activeSelf) {
			gui.dialogController.rateUsDialog.gameObject.SetActive(true);
		}

        if (!gui.dialogController.exitDialog.gameObject.activeSelf)
        {
            gui.dialogController.exitDialog.gameObject.SetActive(true);
        }

        // Each manager is requested once here, before the pause menu and ads panel initialize.
        Config.getInstance();
		Singleton<AdsManager>.getInstance();
		Singleton<DialogManager>.getInstance();
		Singleton<ExtraManager>.getInstance();
		Singleton<GameManager>.getInstance();
		Singleton<LevelManager>.getInstance();
		Singleton<LevelResourcesManager>.getInstance();
		Singleton<StagesManager>.getInstance();
		Singleton<PrefsManager>.getInstance();
		Singleton<GUIManager>.getInstance();
		Singleton<Managers.SceneManager>.getInstance();
		Singleton<InventoryManager>.getInstance();
		SFXManager.getInstance();
		Singleton<AudioManager>.getInstance();
		Singleton<LogManager>.getInstance();

		gui.gameScene.guiPanel.pauseMenu.Initialize();
		gui.adsPanel.Initialize();
	}

	/// <summary>
	/// Reverses the dialog activation done in InitializeObjects once they have had a frame to set
	/// up.
	/// </summary>
	private void DisableRequiredObjects() {
		// Only the dialog controller and its dialogs are switched off again; the loading panel,
		// stages and levels stay active.
		gui.dialogController.gameObject.SetActive(false);
		gui.dialogController.customDialog.gameObject.SetActive(false);
		gui.dialogController.rateUsDialog.gameObject.SetActive(false);
		gui.dialogController.gameHelpDialog.gameObject.SetActive(false);
		gui.dialogController.moreGamesDialog.gameObject.SetActive(false);
		gui.dialogController.settingsDialog.gameObject.SetActive(false);
        gui.dialogController.exitDialog.gameObject.SetActive(false);
    }

	private void Update() {
		if (isTimerActive) {
			// Frame 0 does nothing, frame 1 turns the dialogs off, and frame 2 hides the loading
			// screen and stops the timer.
			if (frame < 3) {
				if (frame == 1) {
					DisableRequiredObjects();
				}

				if (frame == 2) {
					HideLoadingScene();
					isTimerActive = false;
				}
				frame++; 
			}
		}
	}

	private void HideLoadingScene() {
		// loadingScene is non-null here, because the timer only runs when Start found one.
		loadingScene.Hide();
	}
}
