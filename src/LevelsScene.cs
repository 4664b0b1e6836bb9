/*
 * Shows the level buttons for one stage and sends a tapped level either to the game or to a
 * dialog. SetCurrentStage binds the buttons to that stage's part of LevelManager's level list.
 * Show refreshes the buttons and replays a fade-in tween that reports the scene shown, and Hide
 * replays a fade-out that reports it hidden.
 */
using UnityEngine;
using Norvaren;
using UnityEngine.UI;
using Managers;
using DG.Tweening;

public class LevelsScene : Scene {
	
	public Text stageLabel;

	public LevelButton[] levelButtons;
	
	private Stage stage;
	private GUIController gui;

	private Tween showTween;
	private Tween hideTween;

	public override string GetSceneName() {
		return "Scene_Levels";
	}

	void Awake() {
		gui = GUIManager.Inst.controller;

		// The tweens are built once, kept with SetAutoKill(false) and paused, so that Restart can
		// replay them. The From() parts run from alpha 0, scale (0.7, 0.4) and local position (0,
		// 135) back to the current values over 0.4 s; hideTween goes the other way, to alpha 0 and
		// scale (0.5, 0.2).
		showTween = DOTween.Sequence()
		                   .Join(canvasGroup.DOFade(0, 0.4f).SetEase(Ease.OutSine).From())
		                   .Join(transform.DOScale(new Vector3(0.7f, 0.4f, 1), 0.4f).SetEase(Ease.OutSine).From())
		                   .Join(transform.DOLocalMove(new Vector3(0, 135, 0), 0.4f).SetEase(Ease.OutSine).From())
		                   .SetAutoKill(false)
		                   .Pause()
		                   .OnComplete(() => { SceneManager.Inst.OnSceneShowed(typeof(LevelsScene)); });

		hideTween = DOTween.Sequence()
		                   .Join(canvasGroup.DOFade(0, 0.4f).SetEase(Ease.OutSine))
		                   .Join(transform.DOScale(new Vector3(0.5f, 0.2f, 1), 0.4f).SetEase(Ease.OutSine))
		                   .Join(transform.DOLocalMove(new Vector3(0, 135, 0), 0.4f).SetEase(Ease.OutSine))
		                   .SetAutoKill(false)
		                   .Pause()
		                   .OnComplete(() => { SceneManager.Inst.OnSceneHided(typeof(LevelsScene)); });
	}

	public void SetCurrentStage(Stage targetStage) {
		if (stage == targetStage) {
			return;
		}

		stage = targetStage;

		var levels = LevelManager.Inst.Levels;

		// Buttons take consecutive levels, starting at the stage's first one: stage id 1 starts at
		// index 0, and stage id 2 starts at Const.levelsPerStageCount.
		var levelIndex = (stage.id - 1) * Const.levelsPerStageCount;
		for (int i = 0, count = levelButtons.Length; i < count; i++) {
			levelButtons[i].SetLevel(levels[levelIndex]);
			levelIndex++;
		}
		
		RefreshLevelsButtons();
	}

	public void RefreshLevelsButtons() {
		foreach (var levelButton in levelButtons) {
			levelButton.Refresh();
		}
	}

	public override void Show() {
		RefreshLevelsButtons();
		gui.blockTouchPanel.SetBefore(gui.levels.transform); // default block touch tween
		showTween.Restart(true);
	}

	public override void Hide() {
		Touchable = false;
		hideTween.Restart(true);
	}
		
	public override void OnShowed() {
		Touchable = true;
	}

	public override void OnHided() {
		Log.log("LevelsScene.OnHided");
	}

	public void OnClickLevel(Level level) {
		// In debug mode any state above zero opens the level; otherwise only states from Available
		// up do. Any other state does nothing.
		if ((Config.Debug && level.state > 0) || level.state >= State.Available) { // unlocked
			SceneManager.Inst.ChangeScene(level.id);
		} else if (level.state == State.Locked) {
			DialogManager.Inst.ShowDialog("LEVEL CLOSED", "At first complete the previous level");
		} else if (level.state == State.Missed) {
			DialogManager.Inst.ShowDialog("LEVEL MISSED", "Level will be available in future updates");
		}
	}

	public void OnClickBackButton() {
		SceneManager.Inst.ChangeScene(typeof(StagesScene));
	}

	// platform depended
	override public void OnHardwareBackButtonPressed() {
		SceneManager.Inst.ChangeScene(typeof(StagesScene));
	}
}
