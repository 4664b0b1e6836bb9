/*
 * Drives the level life cycle through the shared game: entering levels, opening the door, the
 * exit, the pause menu, skipping, ads, analytics and saved progress. Most tests run inside
 * GameFixture.Progress, so level and stage states and the save are restored afterward. Enter
 * closes any open game scene before changing scene, and each step plays on long enough for its
 * transition to finish. Expectations are read from the GUI, the level and stage managers,
 * PlayerPrefs, the analytics event list and the ad client's list of shown ads.
 */
using System.IO;
using System.Linq;
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Api;
using TORVONO;
using UnityEngine;
using Xunit;

/// <summary>The level life cycle: enter, open the door, the exit, pause menu, skip, ads, analytics.</summary>
[Collection("game")]
public class LevelFlowTests
{
	static GUIController Gui
	{
		get { return GameFixture.Gui; }
	}

	static LevelController Room
	{
		get { return LevelManager.Inst.LevelController; }
	}

	static Norvaren.Scene Current
	{
		get { return Managers.SceneManager.Inst.CurScene; }
	}

	static void Enter(int levelId)
	{
		// An open game scene is closed, and its transition played out, before another level is
		// entered.
		if (Current is GameScene)
		{
			LevelManager.Inst.CloseGameScene(false);
			GameFixture.Play(3f);
		}
		Managers.SceneManager.Inst.ChangeScene(levelId);
		GameFixture.Play(3f);
	}

	static void OpenDoorAndLeave()
	{
		GameFixture.Tap("DoorTrigger", 2f);
		GameFixture.Tap("ExitTrigger", 3f);
	}

	static bool LoggedEvent(string name, string id)
	{
		// A null id matches on the event name alone; otherwise one of the event's parameter values
		// must equal the id.
		return FlurryAnalytics.Instance.events.Any(e => e.name == name && (id == null || e.parameters != null && e.parameters.ContainsValue(id)));
	}

	[Fact]
	public void PlayEntersTheContinueLevelInTheGameScene()
	{
		using (new GameFixture.Progress())
		{
			GameFixture.Tap("PlayButton", 3f);
			Assert.Same(Gui.gameScene, Current);
			Assert.True(Gui.gameScene.canvasGroup.blocksRaycasts);
			Assert.False(Gui.loadingPanel.IsActive);
			// Play enters level 1, the continue level, shows its number as 01 and puts a single
			// room under the level container. The door is the exit's next sibling, so it is drawn
			// above it.
			Assert.Equal("01", Gui.gameScene.guiPanel.levelNumber.text);
			Transform container = Gui.gameScene.levelPanelController.levelContainer;
			Assert.Equal(1, container.childCount);
			Assert.Same(container.GetChild(0), Room.transform.parent);
			Assert.Equal(Room.exitController.transform.GetSiblingIndex() + 1, Room.doorController.transform.GetSiblingIndex());
			Assert.False(Room.exitController.exit.activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("continue_level", 0));
			Assert.Equal(-420f, Gui.gameScene.guiPanel.bottomPanel.transform.localPosition.y, 1);
			Assert.True(LoggedEvent("Level_Play", "01") && LoggedEvent("ActiveLevel_01", null));
		}
	}

	[Fact]
	public void OpeningTheDoorCompletesTheLevelOnceAndShowsTheExit()
	{
		using (new GameFixture.Progress())
		{
			Enter(2);
			GameFixture.Tap("DoorTrigger", 2f);
			// Opening the door saves level 2 as completed and level 3 as available.
			Assert.Equal((int)State.Completed, PlayerPrefs.GetInt("Level_002", 0));
			Assert.Equal((int)State.Available, PlayerPrefs.GetInt("Level_003", 0));
			Assert.True(Room.doorController.transform.localScale.x < 0.2f);
			Assert.True(Room.exitController.exit.activeSelf);
			Assert.True(LoggedEvent("Level_Complete", "02") && LoggedEvent("Level_End", "02"));
			Assert.Contains(FlurryAnalytics.Instance.events, e => e.name == "ActiveLevel_02" && e.ended);

			// A second DoorOpen leaves level 3 locked, so the completion runs only once.
			LevelManager.Inst.GetLevel(3).state = State.Locked;
			Room.DoorOpen();
			Assert.Equal(State.Locked, LevelManager.Inst.GetLevel(3).state);
		}
	}

	[Fact]
	public void CompletingTheTenthLevelOpensTheNextStage()
	{
		using (new GameFixture.Progress())
		{
			Enter(10);
			GameFixture.Tap("DoorTrigger", 2f);
			Assert.Equal(State.Available, StagesManager.Inst.Stages[1].state);
			Assert.Equal((int)State.Available, PlayerPrefs.GetInt("Stage_02", 0));
			Assert.Equal(State.Available, LevelManager.Inst.GetLevel(11).state);
		}
	}

	[Fact]
	public void TheExitLoadsTheNextLevelAndTheLastOneReturnsToThePicker()
	{
		using (new GameFixture.Progress())
		{
			Enter(2);
			GameObject first = Room.gameObject;
			OpenDoorAndLeave();
			Assert.Equal(3, Room.levelId);
			// A destroyed Unity object compares as false, so this shows the first room is gone.
			Assert.False(first);
			Assert.Equal(1, Gui.gameScene.levelPanelController.levelContainer.childCount);

			Enter(15);
			OpenDoorAndLeave();
			Assert.Equal(16, Room.levelId);
			// Leaving level 15 shows the rate-us dialog. Leaving the last level returns to the
			// level picker and shows the dialog too.
			Assert.True(Gui.dialogController.rateUsDialog.IsEnabled());
			Gui.dialogController.HidePanel();

			Enter(GameScenes.LevelsCount);
			OpenDoorAndLeave();
			Assert.Same(Gui.levels, Current);
			Assert.True(Gui.dialogController.rateUsDialog.IsEnabled());
		}
	}

	[Fact]
	public void AnInterstitialShownAfterALevelHoldsTheNextLevelUntilItCloses()
	{
		using (new GameFixture.Progress())
		{
			Enter(7);
			OpenDoorAndLeave();
			Assert.Equal(8, Room.levelId);
			Assert.DoesNotContain(Appodeal.INTERSTITIAL, AndroidAppodealClient.shown);
			bool cached = Appodeal.isLoaded(Appodeal.INTERSTITIAL);
			OpenDoorAndLeave();
			Assert.Equal(9, Room.levelId);
			// No interstitial shows after level 7, and after level 8 the loaded state flips,
			// whichever it was.
			Assert.Equal(!cached, Appodeal.isLoaded(Appodeal.INTERSTITIAL));

			Enter(12);
			GameFixture.Tap("DoorTrigger", 2f);
			// The exit is tapped directly and frames are stepped, up to 60, until the interstitial
			// shows. The level stays 12 and the ads controller is paused until the ad closes, and
			// then level 13 loads.
			EngineHost.Tap(GameObject.Find("ExitTrigger"));
			int frames = 0;
			while (!AndroidAppodealClient.shown.Contains(Appodeal.INTERSTITIAL) && frames++ < 60)
				EngineHost.Frame(1f / 30f);
			Assert.Equal(12, Room.levelId);
			Assert.True(Build.Field<bool>(Build.Field<AdsController>(AdsManager.Inst, "controller"), "isPaused"));
			GameFixture.Play(3f);
			Assert.Equal(13, Room.levelId);
		}
	}

	[Fact]
	public void ASecondLoadOfALevelStillLoadingWaitsForItsPrefabs()
	{
		var helper = new LevelResourcesHelper();
		Level level = LevelManager.Inst.GetLevel(5);
		bool loaded = false;
		// The same level is loaded twice on one helper, and the second load's callback must still
		// see both prefabs.
		LevelManager.Inst.StartCoroutine(helper.LoadLevelSmart(level));
		LevelManager.Inst.StartCoroutine(helper.LoadLevelSmart(level, () => loaded = helper.GetLevelPrefaps().levelPrefab != null && helper.GetLevelPrefaps().exitPrefab != null));
		GameFixture.Play(1f);
		Assert.True(loaded);
	}

	[Fact]
	public void PauseMenuOpensClosesRestartsAndLeavesTheLevel()
	{
		using (new GameFixture.Progress())
		{
			Enter(2);
			GamePauseMenu pause = Gui.gameScene.guiPanel.pauseMenu;
			GameFixture.Tap("GameMenuButton");
			Assert.True(pause.IsShowed);
			GameFixture.Tap("ContinueButton");
			Assert.False(pause.IsShowed);
			// Escape opens the pause menu just as the menu button does, and restart destroys the
			// room and reloads level 2.
			EngineHost.KeyDown(KeyCode.Escape);
			GameFixture.Play(1.5f);
			Assert.True(pause.IsShowed);
			GameObject before = Room.gameObject;
			GameFixture.Tap("RestartButton", 3f);
			Assert.False(pause.IsShowed);
			Assert.False(before);
			Assert.Equal(2, Room.levelId);

			GameFixture.Tap("GameMenuButton");
			GameFixture.Tap("ExitLevelButton", 3f);
			Assert.Same(Gui.levels, Current);
			// Leaving through the pause menu empties the level container and lowers the bottom
			// panel to -600.
			Assert.Equal(0, Gui.gameScene.levelPanelController.levelContainer.childCount);
			Assert.Equal(-600f, Gui.gameScene.guiPanel.bottomPanel.transform.localPosition.y, 1);
		}
	}

	[Fact]
	public void SkipGoesOnAtOnceToAnOpenLevelAndOtherwiseAsksForAVideo()
	{
		using (new GameFixture.Progress())
		{
			Enter(3);
			CustomDialog dialog = Gui.dialogController.customDialog;
			GameFixture.Tap("GameMenuButton");
			GameFixture.Tap("SkipButton");
			// With no cached video, skipping shows the not-available dialog. Watching to the end
			// is turned off for one attempt, which leaves the level unchanged.
			Assert.Equal("Video Ads is not available!", dialog.headerText.text);
			Assert.True(LoggedEvent("Level_Skip", "03"));
			GameFixture.Tap("DialogButton1");
			GameFixture.Tap("HelpButton");
			GameFixture.Tap("HelpSkipButton");
			Assert.Equal("Watch a Video?", dialog.headerText.text);
			AndroidAppodealClient.watchVideoToEnd = false;
			GameFixture.Tap("DialogButton1", 3f);
			AndroidAppodealClient.watchVideoToEnd = true;
			Assert.Equal(3, Room.levelId);
			Assert.False(Gui.loadingPanel.IsActive);
			// With a cached rewarded video, skip shows it and moves to level 4, and level 3 reads
			// as Locked afterwards.
			Appodeal.cache(Appodeal.REWARDED_VIDEO);
			GameFixture.Tap("HelpButton");
			GameFixture.Tap("HelpSkipButton");
			GameFixture.Tap("DialogButton1", 3f);
			Assert.Contains(Appodeal.REWARDED_VIDEO, AndroidAppodealClient.shown);
			Assert.Equal(4, Room.levelId);
			Assert.Equal(State.Available, LevelManager.Inst.GetLevel(4).state);
			Assert.Equal(State.Locked, LevelManager.Inst.GetLevel(3).state);

			// When the next level is already available, skip goes there at once with no dialog.
			LevelManager.Inst.GetLevel(5).state = State.Available;
			GameFixture.Tap("GameMenuButton");
			GameFixture.Tap("SkipButton", 3f);
			Assert.False(Gui.dialogController.IsActive());
			Assert.Equal(5, Room.levelId);
		}
	}

	[Fact]
	public void TheBannerShowsAtStartUnlessConfigDisablesIt()
	{
		Assert.Contains(Appodeal.BANNER_BOTTOM, AndroidAppodealClient.shown);
		using (new GameFixture.Progress())
		{
			// The flag is reset in finally because every test shares Config.
			Config.Inst.disableBannerAds = true;
			try
			{
				Assert.False(AdsManager.Inst.ShowAd(AdType.Banner));
				Enter(1);
				Assert.Equal(-300f, Gui.adsPanel.transform.localPosition.y, 1);
				LevelManager.Inst.CloseGameScene(false);
				GameFixture.Play(3f);
				Assert.Equal(-400f, Gui.adsPanel.transform.localPosition.y, 1);
			}
			finally
			{
				Config.Inst.disableBannerAds = false;
			}
		}
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		string prefs = Path.Combine(GameFixture.PrefsDir, "progress");
		Directory.CreateDirectory(prefs);
		// The first run plays level 1 to its exit and quits in level 2 with the door closed. The
		// second run uses the same save folder, shows the play button, enters level 2 and lists
		// level 1 as completed and level 2 as open.
		string first = GameFixture.RunProgram("wait 2\ntap PlayButton\ntap Key\ntap Slot1\ntap DoorTrigger\ntap ExitTrigger\nquit\n", prefs);
		Assert.EndsWith("> tap ExitTrigger\nscene: GameScene\n  level: 02\n  door: closed | exit: hidden\n> quit\n", first);
		string second = GameFixture.RunProgram("wait 2\ntap PlayButton\ntap GameMenuButton\ntap ExitLevelButton\n", prefs);
		Assert.Contains("play: PLAY", second);
		Assert.Contains("> tap PlayButton\nscene: GameScene\n  level: 02", second);
		Assert.EndsWith("levels: 01:completed 02:open 03:closed 04:closed 05:closed 06:closed 07:closed 08:closed 09:closed 10:closed\n", second);
	}
}
