/*
 * Runs the stage selection screen, a snapping horizontal list of stage buttons. Awake binds each
 * button to a stage from StagesManager and builds five paused, reusable tweens. Show and Hide
 * choose a tween by asking SceneManager whether the main menu is the previous or the current
 * scene; any other scene gets the levels-screen pair. Completion callbacks report shown or hidden
 * to SceneManager. The current item id is 1-based and kept in step with the 0-based ScrollRectSnap
 * index.
 */
using UnityEngine;
using Norvaren;
using Managers;
using DG.Tweening;

public class StagesScene : Scene {

	public ScrollRectSnap scrollRectSnap;
	public StageButton[] stageButtons;
	
	private GUIController gui;

	private Tween showTweenFromLevelScene;
	private Tween hideTweenToLevelsScene;
	private Tween showTweenFromMainMenuScene;
	private Tween hideTweenToMainMenuScene;
	private Tween showTweenToGameScene;
	
	private int curItemId = 1;

	public override string GetSceneName() {
		return "Scene_Stages";
	}

	void Awake() {
		if (!gui) {
			gui = GUIManager.Inst.controller;
		}

		var stages = StagesManager.Inst.Stages;

		// Buttons are matched to stages by index, so stageButtons needs at least as many entries
		// as StagesManager returns.
		for (int i = 0, count = stages.Length; i < count; i++) {
			stageButtons[i].SetStage(stages[i]);
		}

		var showTweenTime = 0.4f;
		var fromAlpha = 0f;
		var startPosition = (Vector2) transform.localPosition;
		var fromBottomPosition = new Vector2(0, -450);
		var fromBottomScale = new Vector3(0.4f, 0.4f, 1);
		var toTopScale = new Vector3(3f, 3f, 1);
		var fromBottomLocalPos = (Vector3) new Vector2(0, -450);

		// Plays forward from the rest pose: position stays the same, scale grows to 3 × 0.6 = 1.8
		// and alpha falls to 0. This zooms the list away when a level is started from the main
		// menu.
		showTweenToGameScene = 
			DOTween.Sequence()
				.Join(transform.DOLocalMove(startPosition, showTweenTime).SetEase(Ease.OutSine))
				.Join(transform.DOScale(toTopScale * 0.6f, showTweenTime).SetEase(Ease.OutSine))
				.Join(canvasGroup.DOFade(fromAlpha, showTweenTime).SetEase(Ease.OutSine))
				.SetAutoKill(false)
				.Pause();

		// ForceInit makes each tween record its start values now, while the panel is at rest.
		// Tweens using From() also jump the target to their from values at that moment, so
		// position, scale and alpha are put back right after.
		showTweenToGameScene.ForceInit();
		transform.localPosition = startPosition;
		transform.localScale = Vector3.one;
		canvasGroup.alpha = 1;

		// From() runs from alpha 0, scale 3 and local position (0, -450) back to rest;
		// hideTweenToLevelsScene runs the same values forward.
		showTweenFromLevelScene = DOTween.Sequence()
		                                 .Join(canvasGroup.DOFade(fromAlpha, showTweenTime).SetEase(Ease.OutSine).From())
		                                 .Join(transform.DOScale(toTopScale, showTweenTime).SetEase(Ease.OutSine).From())
		                                 .Join(transform.DOLocalMove(fromBottomLocalPos, showTweenTime).SetEase(Ease.OutSine).From())
		                                 .SetAutoKill(false)
		                                 .Pause()
		                                 .OnComplete(() => {
											SceneManager.Inst.OnSceneShowed(typeof(StagesScene));
		                                 });

		hideTweenToLevelsScene = DOTween.Sequence()
		                                .Join(canvasGroup.DOFade(fromAlpha, showTweenTime).SetEase(Ease.OutSine))
		                                .Join(transform.DOScale(toTopScale, showTweenTime).SetEase(Ease.OutSine))
		                                .Join(transform.DOLocalMove(fromBottomLocalPos, showTweenTime).SetEase(Ease.OutSine))
		                                .SetAutoKill(false)
		                                .Pause()
		                                .OnComplete(() => {
											SceneManager.Inst.OnSceneHided(typeof(StagesScene));
		                                });

		showTweenFromLevelScene.ForceInit();
		hideTweenToLevelsScene.ForceInit();

		transform.localPosition = startPosition;
		transform.localScale = Vector3.one;
		canvasGroup.alpha = 1;

		// Alpha is set to 1 at once, then the panel rises from (0, -450) and grows from scale 0.4
		// to rest. The hide tween reverses this and ends with an instant fade to 1, so the panel
		// is left opaque.
		showTweenFromMainMenuScene = DOTween.Sequence()
		                                    .Join(canvasGroup.DOFade(1, 0))
		                                    .Join(transform.DOLocalMove(fromBottomPosition, showTweenTime).SetEase(Ease.OutSine).From())
		                                    .Join(transform.DOScale(fromBottomScale, showTweenTime).SetEase(Ease.InSine).From())
		                                    .SetAutoKill(false)
		                                    .Pause()
		                                    .OnComplete(() => {
												SceneManager.Inst.OnSceneShowed(typeof(StagesScene));
		                                    });
		
		hideTweenToMainMenuScene = DOTween.Sequence()
		                                  .Join(transform.DOScale(fromBottomScale, showTweenTime).SetEase(Ease.OutSine))
		                                  .Join(transform.DOLocalMove(fromBottomPosition, showTweenTime).SetEase(Ease.InSine))
		                                  .Append(canvasGroup.DOFade(1, 0))
		                                  .SetAutoKill(false)
		                                  .Pause()
		                                  .OnComplete(() => {
											SceneManager.Inst.OnSceneHided(typeof(StagesScene));
		                                  });

		showTweenFromMainMenuScene.ForceInit();
		hideTweenToMainMenuScene.ForceInit();
	}

	public void SetCurStage(Stage targetStage) {
		SetCurItemId(targetStage.id);
	}

	/// <summary>
	/// The scroll snap index is curItemId - 1. ScrollRectSnap reports drags back through this
	/// method, which then re-targets the same index.
	/// </summary>
	public void SetCurItemId(int targetCurItemId) {
		curItemId = targetCurItemId;
		scrollRectSnap.SetActiveItem(curItemId - 1);
	}

	public void ToPrevItem() {
		if (curItemId > 1) {
			SetCurItemId(curItemId - 1);
		}
	}

	public void ToNextItem() {
		// Stops at id 9, as ToPrevItem stops at id 1.
		if (curItemId < 9) {
			SetCurItemId(curItemId + 1);
		}
	}

	public void PlayShowTweenToGameScene() {
		showTweenToGameScene.Restart(true);
	}

	public override void Show() {
		gui.blockTouchPanel.SetBefore(transform); // custom block touch tween

		// animations
		if (SceneManager.Inst.PrevSceneType == typeof(MainMenuScene)) {
			showTweenFromMainMenuScene.Restart(true);
		} else { // level scene
			showTweenFromLevelScene.Restart(true);
		}

		gui.menuPanel.ScaleUpBackButton();
		RefreshStagesButtons();
	}

	public override void Hide() {
		Touchable = false;

		if (SceneManager.Inst.CurSceneType == typeof(MainMenuScene)) {
			hideTweenToMainMenuScene.Restart(true);
		} else { // level scene
			hideTweenToLevelsScene.Restart(true);
		}

		gui.menuPanel.ScaleDownBackButton();
	}

	public override void OnHided() {
	}

	public override void OnShowed() {
		Touchable = true;
	}

	private void RefreshStagesButtons() {
		foreach (var stageButton in stageButtons) {
			stageButton.Refresh();
		}
	}

	public void OnClickStage(Stage targetStage) {
		// Ids above Config.StagesCount only log an error. In debug mode any state above zero opens
		// the stage; otherwise only states from Available up do. The levels screen gets the stage
		// before the scene change, so its buttons are bound first.
		if (targetStage.id <= Config.StagesCount) {
			if ((Config.Debug && targetStage.state > 0) || targetStage.state >= State.Available) { // unlocked
				gui.levels.SetCurrentStage(targetStage);
				SceneManager.Inst.ChangeScene(typeof(LevelsScene));
			} else if (targetStage.state == State.Locked) {
				DialogManager.Inst.ShowDialog("STAGE CLOSED", "At first complete the previous stage");
			} else if (targetStage.state == State.Missed) {
				DialogManager.Inst.ShowDialog("STAGE MISSED", "Stage will be available in future updates");
			}
		} else {
			Debug.LogError("[StagesScene] OnClickStage:" + targetStage.id);
		}
	}

	public void OnClickAds(int idValue) {
		// Ids 1 to 4 each log an analytics event tagged with this scene's name and open a store
		// link; any other id does nothing.
		switch (idValue) {
			case 1:
				AnalyticsManager.Inst.LogEvent("Clk_Banner_D1", new[] { "src", GetSceneName() });
				Application.OpenURL ("market://details?id=com.norvaren.doorsseasons.part1&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
				break;
			case 2:
				AnalyticsManager.Inst.LogEvent("Clk_Banner_D2", new[] { "src", GetSceneName() });
				Application.OpenURL ("market://details?id=com.norvaren.doorsseasons.part2&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
				break;
			case 3:
				AnalyticsManager.Inst.LogEvent("Clk_Banner_D3", new[] { "src", GetSceneName() });
				Application.OpenURL ("market://details?id=com.norvaren.doors3&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
				break;
			case 4:
				AnalyticsManager.Inst.LogEvent("Clk_Banner_D4", new[] { "src", GetSceneName() });
				Application.OpenURL ("market://details?id=com.norvaren.doors4&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5");
				break;
		}
	}

	public void OnClickBackButton() {
		SceneManager.Inst.ChangeScene(typeof(MainMenuScene));
	}

	// platform depended
	override public void OnHardwareBackButtonPressed() {
		SceneManager.Inst.ChangeScene(typeof(MainMenuScene));
	}
}
