using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the start: scene 0 (the loading canvas), scene 1 (CanvasGUI with every
/// panel, scene and dialog, and the objects beside it) and the prefabs Resources serves (the exit
/// and a blank placeholder room for every level of Config), built as the editor saved them.
/// Positions are in screen pixels from the canvas centre; the screen is 600 x 1000.
/// </summary>
public static class GameScenes
{
	public const int LevelsCount = 43;
	public const int StagesCount = 5;

	static bool registered;

	/// <summary>Registers the scenes and prefabs once; LoadScene(0) then starts the game.</summary>
	public static void Register()
	{
		if (registered)
			return;
		registered = true;
		EngineHost.RegisterScene(0, BuildLoadingScene);
		EngineHost.RegisterScene(1, BuildMainScene);
		EngineHost.Build(() =>
		{
			EngineHost.AddResource("ExitController", ExitPrefab());
			for (int id = 1; id <= LevelsCount; id++)
				EngineHost.AddResource("Levels/Level_0" + id.ToString("00"), LevelPrefab(id));
		});
	}

	static GameObject Canvas(string name)
	{
		GameObject canvas = Build.Node(name, null, 300f, 500f, 600f, 1000f);
		canvas.AddComponent<GraphicRaycaster>();
		return canvas;
	}

	static DOTweenAnimation Fade(GameObject go, string id, float to, float duration)
	{
		DOTweenAnimation animation = go.AddComponent<DOTweenAnimation>();
		animation.id = id;
		animation.animationType = DOTweenAnimationType.Fade;
		animation.endValueFloat = to;
		animation.duration = duration;
		animation.easeType = Ease.OutSine;
		animation.autoPlay = false;
		animation.autoKill = false;
		return animation;
	}

	static void BuildLoadingScene()
	{
		GameObject canvas = Canvas("LoadingCanvas");
		GameObject root = Build.Node("LoadingScene", canvas.transform, 0f, 0f, 600f, 1000f);
		LoadingScene loading = root.AddComponent<LoadingScene>();
		loading.loadingPanelGroup = Build.Group(root);
		GameObject bg = Build.Node("LoadingBg", root.transform, 0f, 0f, 600f, 1000f);
		Build.Image(bg);
		loading.loadingBgAnimation = Fade(bg, "Hide", 0f, 0.4f);
		GameObject banner = Build.Node("LoadingBanner", root.transform, 0f, 0f, 400f, 200f);
		Build.Image(banner, false).color = new Color(1f, 1f, 1f, 0f);
		loading.loadingBannerAnimation = Fade(banner, "Show", 1f, 0.5f);
		loading.loadingBannerAnimation.hasOnComplete = true;
		loading.loadingBannerAnimation.onComplete.AddPersistentListener(loading.OnShowed);
		DOTweenAnimation hide = Fade(banner, "Hide", 0f, 0.4f);
		hide.hasOnComplete = true;
		hide.onComplete.AddPersistentListener(loading.OnHided);
	}

	static void BuildMainScene()
	{
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		Config config = new GameObject("_Config").AddComponent<Config>();
		config.levelsCount = LevelsCount;
		config.stagesCount = StagesCount;
		config.debug = System.Environment.GetEnvironmentVariable("CONFIG_DEBUG") == "1";
		BuildSounds();
		ImageMaterialHack hack = new GameObject("ImageMaterialHack").AddComponent<ImageMaterialHack>();
		hack.targetMaterial = new Material { name = "UIMaterial" };
		hack.targetImages = new List<Image>();

		GameObject canvas = Canvas("CanvasGUI");
		GUIController gui = canvas.AddComponent<GUIController>();
		gui.graphicRaycasters = new[] { canvas.GetComponent<GraphicRaycaster>() };
		gui.camera = camera;
		Transform root = canvas.transform;

		gui.gameScene = BuildGameScene(root, gui);
		gui.blockTouchPanel = Build.Node("BlockTouchPanel", root, 0f, 0f, 600f, 1000f).AddComponent<BlockTouchPanel>();
		gui.stages = BuildStagesScene(root);
		gui.levels = BuildLevelsScene(root);
		gui.mainMenu = BuildMainMenu(root);
		gui.menuPanel = BuildMenuPanel(root);
		gui.adsPanel = BuildAdsPanel(root);
		gui.dialogController = BuildDialogs(root);
		gui.loadingPanel = BuildLoadingPanel(root);
		gui.debugPanel = BuildDebugPanel(root);
		hack.targetImages.AddRange(canvas.GetComponentsInChildren<Image>(true));

		new GameObject("StartSceneController").AddComponent<StartSceneController>();
		new GameObject("DeviceBackButtonListenner").AddComponent<DeviceBackButtonListenner>();
	}

	static void BuildSounds()
	{
		SFXManager sfx = new GameObject("_SFXManager").AddComponent<SFXManager>();
		sfx.bgMusicMaxVolume = 0.6f;
		sfx.bgMusic = Build.Clip("bgMusic", 60f);
		sfx.guiClick = Build.Clip("guiClick");
		sfx.buttonClick2 = Build.Clip("buttonClick2");
		sfx.buttonClick3 = Build.Clip("buttonClick3");
		sfx.levelSuccess = Build.Clip("levelSuccess");
		sfx.levelChange = Build.Clip("levelChange");
		sfx.levelChange1 = Build.Clip("levelChange1");
		sfx.doorOpen = Build.Clip("doorOpen");
		sfx.gameSimpleHit = Build.Clip("gameSimpleHit");
		sfx.inventoryPickup = Build.Clip("inventoryPickup");
		sfx.hintShow = Build.Clip("hintShow");
		sfx.puzzleFadeIn = Build.Clip("puzzleFadeIn");
		sfx.puzzleFadeOut = Build.Clip("puzzleFadeOut");
		sfx.puzzleSolution = Build.Clip("puzzleSolution");
	}

	static GameObject SceneRoot(string name, Transform parent, float alpha, bool active)
	{
		GameObject go = Build.Node(name, parent, 0f, 0f, 600f, 1000f);
		Build.Image(go);
		Build.Group(go, alpha, false);
		go.SetActive(active);
		return go;
	}

	static AudioSettingsPanel BuildAudioPanel(string prefix, Transform parent, float y)
	{
		GameObject go = Build.Node(prefix + "AudioSettings", parent, 0f, y, 200f, 80f);
		AudioSettingsPanel panel = go.AddComponent<AudioSettingsPanel>();
		panel.audioVolumeButton = Toggle(prefix + "SoundToggle", go.transform, -50f, panel.OnClickAudioButton);
		panel.musicVolumeButton = Toggle(prefix + "MusicToggle", go.transform, 50f, panel.OnClickMusicButton);
		panel.musicButtonTouchImage = panel.musicVolumeButton.image;
		return panel;
	}

	static GUIToggleButton Toggle(string name, Transform parent, float x, UnityEngine.Events.UnityAction<bool> onClick)
	{
		GameObject go = Build.Node(name, parent, x, 0f, 80f, 80f);
		GUIToggleButton toggle = go.AddComponent<GUIToggleButton>();
		toggle.image = Build.Image(go);
		toggle.onSprite = Build.Sprite(name + "On", 80f, 80f);
		toggle.offSprite = Build.Sprite(name + "Off", 80f, 80f);
		toggle.state = true;
		toggle.onEnableClick.AddPersistentListener(onClick, true);
		toggle.onDisableClick.AddPersistentListener(onClick, false);
		return toggle;
	}

	static MainMenuScene BuildMainMenu(Transform root)
	{
		GameObject go = SceneRoot("MainMenu", root, 1f, true);
		MainMenuScene menu = go.AddComponent<MainMenuScene>();
		menu.canvasGroup = go.GetComponent<CanvasGroup>();
		MenuButton play = Build.Button("PlayButton", go.transform, 0f, 150f, menu.OnClickPlayButton, "NEW GAME", 300f, 100f);
		menu.playButtonText = play.GetComponentInChildren<Text>();
		menu.buttons = new[]
		{
			(RectTransform)play.transform,
			(RectTransform)Build.Button("LevelsButton", go.transform, 0f, 20f, menu.OnClickLevelsButton, "LEVELS", 300f, 100f).transform,
			(RectTransform)Build.Button("RateUsButton", go.transform, 0f, -110f, menu.OnClickRateUsButton, "RATE US", 300f, 100f).transform,
			(RectTransform)Build.Button("ExitButton", go.transform, 0f, -240f, menu.OnClickExitButton, "EXIT", 300f, 100f).transform
		};
		menu.audioSettingsPanel = BuildAudioPanel("Menu", go.transform, -380f);
		return menu;
	}

	static StagesScene BuildStagesScene(Transform root)
	{
		GameObject go = SceneRoot("Stages", root, 1f, false);
		StagesScene stages = go.AddComponent<StagesScene>();
		stages.canvasGroup = go.GetComponent<CanvasGroup>();
		GameObject scroll = Build.Node("StagesScroll", go.transform, 0f, 50f, 400f, 500f);
		scroll.AddComponent<ScrollRect>();
		stages.scrollRectSnap = scroll.AddComponent<ScrollRectSnap>();
		stages.scrollRectSnap.count = StagesCount;
		stages.scrollRectSnap.stepSens = 50f;
		stages.stageButtons = new StageButton[StagesCount];
		for (int i = 0; i < StagesCount; i++)
		{
			GameObject button = Build.Node("Stage" + (i + 1), scroll.transform, i * 600f, 0f, 400f, 500f);
			StageButton stage = button.AddComponent<StageButton>();
			stage.image = Build.Image(button);
			stage.nameLabel = Build.Label("Stage" + (i + 1) + "Label", button.transform);
			stage.lockedSprite = Build.Sprite("StageLocked", 400f, 500f);
			stage.missedSprite = Build.Sprite("StageMissed", 400f, 500f);
			button.AddComponent<MenuButton>().onClick.AddPersistentListener(stage.OnClick);
			stages.stageButtons[i] = stage;
		}
		Build.Button("PrevStageButton", go.transform, -250f, 50f, stages.ToPrevItem, "<", 80f, 80f);
		Build.Button("NextStageButton", go.transform, 250f, 50f, stages.ToNextItem, ">", 80f, 80f);
		GameObject bar = Build.Node("StagesScrollBar", go.transform, 0f, -260f, 500f, 40f);
		Build.Image(bar);
		bar.AddComponent<StagesScrollBarSelectScript>().count = StagesCount;
		for (int i = 1; i <= 4; i++)
		{
			int id = i;
			Build.Button("OtherAppButton" + i, go.transform, -225f + (i - 1) * 150f, -400f, () => stages.OnClickAds(id), "APP " + i, 120f, 80f);
		}
		return stages;
	}

	static LevelsScene BuildLevelsScene(Transform root)
	{
		GameObject go = SceneRoot("Levels", root, 0f, false);
		LevelsScene levels = go.AddComponent<LevelsScene>();
		levels.canvasGroup = go.GetComponent<CanvasGroup>();
		levels.stageLabel = Build.Label("StageLabel", go.transform, "", 0f, 300f);
		levels.levelButtons = new LevelButton[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject button = Build.Node("Level" + (i + 1), go.transform, -200f + (i % 5) * 100f, 100f - (i / 5) * 150f, 90f, 90f);
			LevelButton level = button.AddComponent<LevelButton>();
			level.image = Build.Image(button);
			level.coverImage = Build.Image(Build.Node("Level" + (i + 1) + "Cover", button.transform, 0f, 0f, 90f, 90f), false);
			level.levelIdLabel = Build.Label("Level" + (i + 1) + "Label", button.transform);
			level.missedSprite = Build.Sprite("LevelMissed", 90f, 90f);
			level.lockedSprite = Build.Sprite("LevelLocked", 90f, 90f);
			level.availableSprite = Build.Sprite("LevelAvailable", 90f, 90f);
			level.lockedIndicator = Build.Sprite("LockedIndicator", 90f, 90f);
			level.completedIndicator = Build.Sprite("CompletedIndicator", 90f, 90f);
			level.missedImageColor = new Color(1f, 1f, 1f, 0.5f);
			level.availableTextColor = Color.white;
			level.lockedTextColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			level.missedTextColor = new Color(0.3f, 0.3f, 0.3f, 1f);
			button.AddComponent<MenuButton>().onClick.AddPersistentListener(level.OnClick);
			levels.levelButtons[i] = level;
		}
		return levels;
	}

	static GameScene BuildGameScene(Transform root, GUIController gui)
	{
		GameObject go = SceneRoot("Game", root, 1f, false);
		go.GetComponent<Image>().raycastTarget = false;
		GameScene game = go.AddComponent<GameScene>();
		game.canvasGroup = go.GetComponent<CanvasGroup>();
		game.levelPanelController = Build.Node("PanelLevels", go.transform, 0f, 0f, 600f, 1000f).AddComponent<LevelPanelController>();
		game.levelPanelController.levelContainer = game.levelPanelController.transform;

		GameObject panel = Build.Node("GameGUIPanel", go.transform, 0f, 0f, 600f, 1000f);
		GameGUIPanel gamePanel = game.guiPanel = panel.AddComponent<GameGUIPanel>();
		gamePanel.levelNumber = Build.Label("LevelNumber", panel.transform, "", 0f, 440f);
		Build.Button("GameMenuButton", panel.transform, 240f, 340f, gamePanel.OnClickMenuButton, "MENU", 100f, 80f);
		Build.Button("HelpButton", panel.transform, -240f, 340f, gamePanel.ShowGameHelpDialog, "HELP", 100f, 80f);

		GameObject bottom = Build.Node("GameBottomPanel", panel.transform, 0f, -420f, 600f, 160f);
		gamePanel.bottomPanel = bottom.AddComponent<GameBottomPanel>();
		GameObject inventory = Build.Node("Inventory", bottom.transform, 0f, 0f, 600f, 160f);
		gamePanel.inventoryController = inventory.AddComponent<InventoryController>();
		gamePanel.inventoryController.slots = new List<InventorySlot>();
		for (int i = 0; i < 5; i++)
			gamePanel.inventoryController.slots.Add(BuildSlot(i, inventory.transform));

		gamePanel.keyboard = BuildKeyboard(panel.transform);
		gamePanel.pauseMenu = BuildPauseMenu(panel.transform);
		return game;
	}

	static InventorySlot BuildSlot(int index, Transform parent)
	{
		GameObject go = Build.Node("Slot" + (index + 1), parent, -220f + index * 110f, 0f, 100f, 100f);
		Build.Image(go);
		InventorySlot slot = go.AddComponent<InventorySlot>();
		GameObject light = Build.Node("Slot" + (index + 1) + "Light", go.transform, 0f, 0f, 100f, 100f);
		slot.slotLight = Build.Image(light, false);
		slot.slotLight.color = new Color(1f, 1f, 1f, 0f);
		GameObject container = Build.Node("Slot" + (index + 1) + "Container", go.transform, 0f, 0f, 100f, 100f);
		slot.slotContainerTransform = (RectTransform)container.transform;
		Build.Image(container, false).color = new Color(1f, 1f, 1f, 0f);
		slot.slotContainerTouchable = Build.Element<Touchable>(container);
		GameObject item = Build.Node("Slot" + (index + 1) + "Item", container.transform, 0f, 0f, 100f, 100f);
		slot.slotItemTransform = (RectTransform)item.transform;
		slot.slotItemImage = Build.Image(item, false);
		return slot;
	}

	static Keyboard BuildKeyboard(Transform parent)
	{
		GameObject go = Build.Node("Keyboard", parent, 0f, 0f, 600f, 1000f);
		Build.Image(go);
		Keyboard keyboard = go.AddComponent<Keyboard>();
		keyboard.canvasGroup = Build.Group(go, 0f, false);
		GameObject group = Build.Node("KeyboardGroup", go.transform, 0f, 0f, 400f, 600f);
		keyboard.keyboardGroup = group.transform;
		keyboard.dial = Build.Label("KeyboardDial", group.transform, "", 0f, 250f);
		keyboard.solutionColor = new Color(0f, 1f, 0f, 1f);
		for (int digit = 0; digit <= 9; digit++)
		{
			MenuButton key = Build.Button("Key" + digit, group.transform, digit == 0 ? 0f : -110f + (digit - 1) % 3 * 110f, digit == 0 ? -230f : 130f - (digit - 1) / 3 * 110f, null, digit.ToString(), 100f, 100f);
			key.onClick.AddPersistentListener<int>(keyboard.Press, digit);
		}
		Build.Button("KeyBackspace", group.transform, 110f, -230f, keyboard.Backspace, "<", 100f, 100f);
		Build.Button("KeyboardClose", group.transform, -110f, -230f, keyboard.OnClickButtonHide, "X", 100f, 100f);
		keyboard.clickAudio = go.AddComponent<AudioSource>();
		keyboard.errorAudio = go.AddComponent<AudioSource>();
		keyboard.successAudio = go.AddComponent<AudioSource>();
		keyboard.showAudio = go.AddComponent<AudioSource>();
		keyboard.fadeInAudio = go.AddComponent<AudioSource>();
		keyboard.fadeOutAudio = go.AddComponent<AudioSource>();
		go.SetActive(false);
		return keyboard;
	}

	static GamePauseMenu BuildPauseMenu(Transform parent)
	{
		GameObject go = Build.Node("PauseMenu", parent, 0f, 0f, 600f, 1000f);
		GamePauseMenu pause = go.AddComponent<GamePauseMenu>();
		pause.canvasGroup = Build.Group(go);
		GameObject close = Build.Node("PauseCloseTrigger", go.transform, 0f, 0f, 600f, 1000f);
		pause.closeTrigger = Build.Image(close);
		pause.closeTrigger.color = new Color(0f, 0f, 0f, 0f);
		close.AddComponent<MenuButton>().onClick.AddPersistentListener(pause.OnClickContinueButton);
		pause.closeTriggerTween = Fade(close, "", 0.6f, 0.4f);
		GameObject container = Build.Node("PauseContainer", go.transform, 0f, 0f, 400f, 700f);
		Build.Image(container);
		pause.container = (RectTransform)container.transform;
		Build.Button("ContinueButton", container.transform, 0f, 250f, pause.OnClickContinueButton, "CONTINUE", 300f, 80f);
		Build.Button("RestartButton", container.transform, 0f, 150f, pause.OnClickRestartButton, "RESTART", 300f, 80f);
		Build.Button("SkipButton", container.transform, 0f, 50f, pause.OnClickSkipButton, "SKIP", 300f, 80f);
		Build.Button("ExitLevelButton", container.transform, 0f, -50f, pause.OnClickExitButton, "EXIT", 300f, 80f);
		Build.Button("PauseRateUsButton", container.transform, 0f, -150f, pause.OnClickRateUsButton, "RATE US", 300f, 80f);
		pause.audioSettingsPanel = BuildAudioPanel("Pause", container.transform, -260f);
		GameObject cover = Build.Node("PauseCover", go.transform, 0f, 0f, 600f, 1000f);
		pause.coverTrigger = Build.Image(cover, false);
		pause.coverTrigger.color = new Color(0f, 0f, 0f, 0f);
		return pause;
	}

	static MenuPanel BuildMenuPanel(Transform root)
	{
		GameObject go = Build.Node("MenuPanel", root, 0f, 0f, 0f, 0f);
		MenuPanel menu = go.AddComponent<MenuPanel>();
		menu.backButton = Build.Button("BackButton", go.transform, -240f, 440f, menu.OnClickBackButton, "BACK", 100f, 80f).GetComponent<Image>();
		Build.Button("SettingsButton", go.transform, 240f, 440f, menu.OnClickSettingsButton, "SETTINGS", 100f, 80f);
		return menu;
	}

	static AdsPanel BuildAdsPanel(Transform root)
	{
		GameObject go = Build.Node("AdsPanel", root, 0f, -300f, 600f, 100f);
		AdsPanel ads = go.AddComponent<AdsPanel>();
		ads.mainFooter = (RectTransform)Build.Node("MainFooter", go.transform, 0f, 0f, 600f, 100f).transform;
		ads.secondFooter = (RectTransform)Build.Node("SecondFooter", go.transform, 0f, 62f, 600f, 60f).transform;
		return ads;
	}

	static T Dialog<T>(string name, Transform parent) where T : DialogBase
	{
		GameObject go = Build.Node(name, parent, 0f, 0f, 500f, 400f);
		Build.Image(go);
		T dialog = go.AddComponent<T>();
		Build.Button(name + "BackButton", go.transform, 200f, 150f, dialog.OnClickBackButton, "CLOSE", 60f, 60f);
		return dialog;
	}

	static DialogController BuildDialogs(Transform root)
	{
		GameObject go = Build.Node("Dialogs", root, 0f, 0f, 600f, 1000f);
		DialogController dialogs = go.AddComponent<DialogController>();
		dialogs.canvasGroup = Build.Group(go);
		dialogs.dialogBgTint = Build.Image(Build.Node("DialogBgTint", go.transform, 0f, 0f, 600f, 1000f));
		dialogs.dialogBgTint.color = new Color(0f, 0f, 0f, 0.6f);
		dialogs.dialogShadow = Build.Image(Build.Node("DialogShadow", go.transform, 0f, -20f, 520f, 420f), false);
		GameObject container = Build.Node("DialogContainer", go.transform, 0f, 0f, 500f, 400f);
		dialogs.container = (RectTransform)container.transform;
		Transform c = container.transform;

		CustomDialog custom = dialogs.customDialog = Dialog<CustomDialog>("CustomDialog", c);
		custom.headerText = Build.Label("DialogHeader", custom.transform, "", 0f, 140f);
		custom.descText = Build.Label("DialogText", custom.transform, "", 0f, 40f);
		MenuButton button1 = Build.Button("DialogButton1", custom.transform, -110f, -120f, custom.OnClickButton1, "OK", 180f, 80f);
		MenuButton button2 = Build.Button("DialogButton2", custom.transform, 110f, -120f, custom.OnClickButton2, "CANCEL", 180f, 80f);
		custom.button1 = (RectTransform)button1.transform;
		custom.button2 = (RectTransform)button2.transform;
		custom.button1Image = button1.GetComponent<Image>();
		custom.button2Image = button2.GetComponent<Image>();
		custom.button1Text = button1.GetComponentInChildren<Text>();
		custom.button2Text = button2.GetComponentInChildren<Text>();
		custom.smallButtonScale = 0.9f;
		Build.Button("MoreGamesButton", custom.transform, -200f, 150f, custom.OnClickMoreGamesButton, "MORE GAMES", 80f, 60f);

		GameHelpDialog help = dialogs.gameHelpDialog = Dialog<GameHelpDialog>("GameHelpDialog", c);
		Build.Label("GameHelpText", help.transform, "Stuck? Skip this level.", 0f, 60f);
		Build.Button("HelpSkipButton", help.transform, 0f, -100f, help.OnClickSkipButton, "SKIP", 200f, 80f);

		RateUsDialog rateUs = dialogs.rateUsDialog = Dialog<RateUsDialog>("RateUsDialog", c);
		Build.Label("RateUsText", rateUs.transform, "Do you like the game? Rate us!", 0f, 60f);
		MenuButton yes = Build.Button("RateUsYesButton", rateUs.transform, 0f, -100f, rateUs.OnClickYesButton, "YES", 200f, 80f);
		yes.onClick.AddPersistentListener(rateUs.OnClickBackButton);

		MoreGamesDialog more = dialogs.moreGamesDialog = Dialog<MoreGamesDialog>("MoreGamesDialog", c);
		Build.Button("D1Banner", more.transform, -150f, 60f, more.OnClickD1Banner, "D1", 90f, 80f);
		Build.Button("D2Banner", more.transform, -50f, 60f, more.OnClickD2Banner, "D2", 90f, 80f);
		Build.Button("D3Banner", more.transform, 50f, 60f, more.OnClickD3Banner, "D3", 90f, 80f);
		Build.Button("D4Banner", more.transform, 150f, 60f, more.OnClickD4Banner, "D4", 90f, 80f);

		SettingsDialog settings = dialogs.settingsDialog = Dialog<SettingsDialog>("SettingsDialog", c);
		Build.Label("SoundLabel", settings.transform, "SOUND", -60f, 0f);
		MenuButton sound = Build.Button("SoundButton", settings.transform, 80f, 0f, settings.OnClickSoundButton, null, 80f, 80f);
		settings.soundValue = Build.Label("SoundValue", sound.transform);

		ExitDialog exit = dialogs.exitDialog = Dialog<ExitDialog>("ExitDialog", c);
		Build.Label("ExitText", exit.transform, "Do you want to exit?", 0f, 60f);
		Build.Button("ExitYesButton", exit.transform, 0f, -100f, exit.OnClickExitButton, "EXIT", 200f, 80f);

		GameObject bottom = Build.Node("DialogBottomPanel", go.transform, 0f, -400f, 600f, 120f);
		dialogs.bottomPanel = (RectTransform)bottom.transform;
		dialogs.bottomPanelCanvasGroup = Build.Group(bottom);
		Build.Button("FacebookButton", bottom.transform, -180f, 0f, more.OnClickFBButton, "FB", 100f, 80f);
		Build.Button("VkButton", bottom.transform, -60f, 0f, more.OnClickVKButton, "VK", 100f, 80f);
		Build.Button("GooglePlusButton", bottom.transform, 60f, 0f, more.OnClickGPButton, "GP", 100f, 80f);
		Build.Button("TwitterButton", bottom.transform, 180f, 0f, more.OnClickTWButton, "TW", 100f, 80f);
		more.isShowBottomPanel = true;
		go.SetActive(false);
		return dialogs;
	}

	static LoadingPanel BuildLoadingPanel(Transform root)
	{
		GameObject go = Build.Node("LoadingPanel", root, 0f, 0f, 600f, 1000f);
		LoadingPanel loading = go.AddComponent<LoadingPanel>();
		loading.canvasGroup = Build.Group(go, 0f, false);
		loading.bgImage = Build.Image(go);
		loading.bgTransparentAlpha = 0.5f;
		return loading;
	}

	static DebugPanel BuildDebugPanel(Transform root)
	{
		GameObject go = Build.Node("DebugPanel", root, 0f, 0f, 600f, 1000f);
		DebugPanel debug = go.AddComponent<DebugPanel>();
		debug.logText = Build.Label("DebugLog", go.transform, "", 0f, 0f);
		GameObject fps = Build.Node("FPSCounter", go.transform, 250f, 480f, 100f, 40f);
		fps.AddComponent<FPSCounter>().GetComponent<Text>().raycastTarget = false;
		debug.fpsCounter = fps;
		return debug;
	}

	/// <summary>The exit prefab: an arrow that appears in the opened doorway, tapped to leave.</summary>
	public static GameObject ExitPrefab()
	{
		GameObject go = Build.Node("ExitController", null, 0f, 0f, 600f, 1000f);
		ExitController exit = go.AddComponent<ExitController>();
		exit.exit = Build.Node("Exit", go.transform, 0f, 0f, 200f, 400f);
		Build.Image(exit.exit, false);
		GameObject trigger = Build.Node("ExitTrigger", exit.exit.transform, 0f, 0f, 200f, 400f);
		Build.Image(trigger);
		exit.exitTrigger = Build.Element<ExitTrigger>(trigger);
		GameObject arrow = Build.Node("ExitArrow", exit.exit.transform, 0f, 0f, 100f, 100f);
		Build.Image(arrow, false);
		exit.arrow = Build.Element<Element>(arrow);
		return go;
	}

	/// <summary>A blank placeholder room: a door whose trigger is enabled on start; level 1's door
	/// wants the key that lies in the room.</summary>
	public static GameObject LevelPrefab(int id)
	{
		GameObject go = Build.Node("Level_0" + id.ToString("00"), null, 0f, 0f, 600f, 1000f);
		Build.Image(go, false);
		LevelController level = go.AddComponent<LevelController>();
		level.levelId = id;
		GameObject door = Build.Node("Door", go.transform, -100f, 0f, 200f, 400f);
		((RectTransform)door.transform).pivot = new Vector2(0f, 0.5f);
		Build.Image(door, false);
		level.doorController = Build.Element<DoorController>(door);
		GameObject trigger = Build.Node("DoorTrigger", door.transform, 100f, 0f, 200f, 400f);
		Build.Image(trigger, false);
		DoorTrigger doorTrigger = trigger.AddComponent<DoorTrigger>();
		doorTrigger.entityListener = trigger.GetComponent<EntityListener>();
		doorTrigger.entityListener.enabled = false;
		Build.Adapt(trigger).element = doorTrigger;
		level.doorController.doorTrigger = doorTrigger;
		UnityEngine.Events.UnityEvent onStart = Build.Field<UnityEngine.Events.UnityEvent>(level, "onStart");
		if (id == 1)
		{
			GameObject key = Build.Node("Key", go.transform, 180f, -200f, 80f, 80f);
			Build.Image(key);
			onStart.AddPersistentListener<Entity>(level.DoorSetKeyAndEnableTrigger, Build.Element<InventoryItem>(key));
		}
		else
			onStart.AddPersistentListener(level.DoorEnableTrigger);
		return go;
	}
}
