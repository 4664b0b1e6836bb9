/*
 * Runs the main menu. Initialize builds three paused, reusable tweens, which Show and Hide replay,
 * and each tween reports completion to SceneManager. Show relabels the play button from
 * GameManager's new-game check. It plays the fade-in when a previous scene exists, or only a 0.4 s
 * wait on the very first show. Awake only caches the GUI controller, so Show and Hide rely on
 * Initialize having run.
 */
using UnityEngine;
using Norvaren;
using Managers;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuScene : Scene {

	public RectTransform[] buttons;
	public Text playButtonText;
	public AudioSettingsPanel audioSettingsPanel;

	private GUIController gui;

	private Tween showTween;
	private Tween hideTween;
	private Tween showEmptyTween;

	public override string GetSceneName() {
		return "Scene_MainMenu";
	}

	public void Initialize() {
		// The fade moves only canvas alpha. OnPlay starts a separate scale tween on each button,
		// up to full size with an overshoot when showing and down to zero when hiding.
		showTween = canvasGroup.DOFade(1, 0.4f)
		                       .SetEase(Ease.OutSine)
		                       .OnPlay(() => {
				for (int i = 0; i < buttons.Length; i++) {
					buttons[i].DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
				}
			})
		                       .SetAutoKill(false)
		                       .OnComplete(() => { SceneManager.Inst.OnSceneShowed(typeof(MainMenuScene)); })
		                       .Pause();

		hideTween = canvasGroup.DOFade(0, 0.4f)
		                       .SetEase(Ease.InSine)
		                       .OnPlay(() => {
				for (int i = 0; i < buttons.Length; i++) {
					buttons[i].DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
				}
			})
		                       .SetAutoKill(false)
		                       .OnComplete(() => { SceneManager.Inst.OnSceneHided(typeof(MainMenuScene)); })
		                       .Pause();

		// An empty 0.4 s sequence that only delays the shown callback, for when there is no
		// previous scene.
		showEmptyTween = DOTween.Sequence()
		                        .AppendInterval(0.4f)
		                        .SetAutoKill(false)
		                        .Pause()
		                        .OnComplete(() => { SceneManager.Inst.OnSceneShowed(typeof(MainMenuScene)); });
	}

	void Awake() {
		gui = GUIManager.Inst.controller;
	}

	void RefreshPlayButton() {
		var newGame = GameManager.Inst.IsNewGame();
		playButtonText.text = newGame ? "NEW GAME" : "PLAY";
	}

	public override void Show() {
		// if not initialized than initialize now
		if (!gui) {
			gui = GUIManager.Inst.controller;
		}

		RefreshPlayButton();
		audioSettingsPanel.Refresh();

		if (SceneManager.Inst.PrevScene != null) {
			showTween.Restart(true);

			// Returning from the stages screen hides the shared back button; Hide shows it again
			// when SceneManager's current scene type is StagesScene.
			if (SceneManager.Inst.PrevSceneType == typeof(StagesScene)) {
				gui.menuPanel.HideBackButton();
			}
		} else {
			showEmptyTween.Restart(true);
		}
	}

	public override void Hide() {
		Touchable = false;
		hideTween.Restart(true);

		if (SceneManager.Inst.CurSceneType == typeof(StagesScene)) {
			gui.menuPanel.ShowBackButton();
		}
	}

	public override void OnHided() {
	}

	public override void OnShowed() {
		gui.blockTouchPanel.SetBefore(gui.mainMenu.transform);
		Touchable = true;
	}

	public void OnClickPlayButton() {
		GameManager.Inst.startLevelFromMenu = true;
		SceneManager.Inst.ChangeScene(PrefsManager.Inst.GetContinueLevelId());
		gui.stages.PlayShowTweenToGameScene();
		gui.menuPanel.ShowBackButton();
	}

	public void OnClickLevelsButton() {
		// The stages object is activated and placed behind the touch blocker before ChangeScene,
		// so its show tween runs on an active object.
		gui.blockTouchPanel.SetBefore(gui.stages.transform);
		gui.stages.gameObject.SetActive(true);
		SceneManager.Inst.ChangeScene(typeof(StagesScene));
	}

	public void OnClickExitButton() {
		DialogManager.Inst.ShowExitDialog();
	}

	public void OnClickRateUsButton() {
		DialogManager.Inst.ShowRateUsDialog(GetSceneName());
	}

	// platform depended
	override public void OnHardwareBackButtonPressed() {
		DialogManager.Inst.ShowExitDialog();
	}
}
