/*
 * Drives the menu screens through the shared game fixture. Each test taps named scene objects or
 * sends Escape, runs frames so transitions can settle, then checks the current scene, the dialog
 * state, saved preferences and the host log. The tests share the "game" collection, so most end
 * back on the main menu. They also undo what they changed, such as stage and level states,
 * preferences and console logging.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menus, navigation, dialogs, audio settings and the back button, from the main menu.</summary>
[Collection("game")]
public class MenuTests
{
	/// <summary>
	/// The GUI controller held by the fixture; every scene and dialog reference below is reached
	/// through it.
	/// </summary>
	static GUIController Gui
	{
		get { return GameFixture.Gui; }
	}

	/// <summary>
	/// The scene the scene manager reports as current, compared by reference with the GUI's scene
	/// objects.
	/// </summary>
	static Norvaren.Scene Current
	{
		get { return Managers.SceneManager.Inst.CurScene; }
	}

	/// <summary>
	/// A hardware back press: Escape, then 1.5 seconds of frames so the transition settles before
	/// the next assertion.
	/// </summary>
	static void Back()
	{
		EngineHost.KeyDown(KeyCode.Escape);
		GameFixture.Play(1.5f);
	}

	/// <summary>
	/// Matches a whole log entry, not a substring, so callers pass the complete line.
	/// </summary>
	static bool Logged(string line)
	{
		return EngineHost.log.Contains(line);
	}

	static string DialogHeader
	{
		// Null unless the controller is active and the custom dialog is the enabled one, so a
		// header check fails when another dialog, or none, is showing.
		get { return Gui.dialogController.IsActive() && Gui.dialogController.customDialog.IsEnabled() ? Gui.dialogController.customDialog.headerText.text : null; }
	}

	[Fact]
	public void MainMenuOpensStagesExitAndRateUsAndTheBackButtonFollowsTheStagePicker()
	{
		GameFixture.Tap("LevelsButton");
		Assert.Same(Gui.stages, Current);
		// The back button is opaque on the stage picker; after returning it is fully transparent
		// on the main menu.
		Assert.Equal(1f, Gui.menuPanel.backButton.color.a, 2);
		// Taps the on-screen back button rather than sending Escape, so this path is tested apart
		// from Back().
		EngineHost.Tap(GameObject.Find("BackButton"));
		bool fadesIn = false;
		// 45 frames of 1/30 s cover 1.5 s. The flag latches if any frame catches the menu alpha
		// strictly between 0.1 and 0.9, which shows a fade rather than a jump to 1.
		for (int frame = 0; frame < 45; frame++)
		{
			EngineHost.Frame(1f / 30f);
			fadesIn |= Gui.mainMenu.canvasGroup.alpha > 0.1f && Gui.mainMenu.canvasGroup.alpha < 0.9f;
		}
		Assert.True(fadesIn);
		Assert.Equal(1f, Gui.mainMenu.canvasGroup.alpha, 2);
		Assert.Same(Gui.mainMenu, Current);
		Assert.Equal(0f, Gui.menuPanel.backButton.color.a, 2);

		GameFixture.Tap("ExitButton");
		Assert.True(Gui.dialogController.exitDialog.IsEnabled());
		// Quitting is seen only as a host log line; the exit dialog is then closed with its own
		// back button.
		GameFixture.Tap("ExitYesButton");
		Assert.True(Logged("Application.Quit"));
		GameFixture.Tap("ExitDialogBackButton");
		Assert.False(Gui.dialogController.IsActive());

		GameFixture.Tap("RateUsButton");
		Assert.True(Gui.dialogController.rateUsDialog.IsEnabled());
		GameFixture.Tap("RateUsYesButton");
		// Confirming the rate dialog logs a store page opening, matched by prefix, and closes the
		// dialog.
		Assert.Contains(EngineHost.log, l => l.StartsWith("Application.OpenURL: market://details?id=com.example.doorsseasons.part3"));
		Assert.False(Gui.dialogController.IsActive());
	}

	[Fact]
	public void SoundAndMusicTogglesApplyAndSaveTheirStates()
	{
		// bgMusicAudio is private, so Build.Field reads it by name.
		AudioSource music = Build.Field<AudioSource>(SFXManager.Inst, "bgMusicAudio");
		AudioSettingsPanel panel = Gui.mainMenu.audioSettingsPanel;
		// Sound off mutes the listener, saves 0 under s_audio and also switches the music button
		// off.
		GameFixture.Tap("MenuSoundToggle");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("s_audio", 1));
		Assert.False(panel.musicVolumeButton.state);
		// With sound off, s_music is expected to stay at 1. The default of 1 would also pass, so
		// this only shows that 0 was not written.
		GameFixture.Tap("MenuMusicToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("s_music", 1));

		// Turning sound back on restores the music button.
		GameFixture.Tap("MenuSoundToggle");
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(panel.musicVolumeButton.state);
		GameFixture.Tap("MenuMusicToggle");
		Assert.Equal(0, PlayerPrefs.GetInt("s_music", 1));
		Assert.Equal(0f, music.volume);
		// The default here is 0, so passing shows that 1 was really stored.
		GameFixture.Tap("MenuMusicToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("s_music", 0));
		Assert.True(music.volume > 0f);
	}

	[Fact]
	public void StagePickerBrowsesOpensAndExplainsStages()
	{
		GameFixture.Tap("LevelsButton");
		// Stage 1 shows its name, and stage 2's slot shows a placeholder label.
		Assert.Equal("I. Christmas Box", Gui.stages.stageButtons[0].nameLabel.text);
		Assert.Equal("WAIT UPDATE!", Gui.stages.stageButtons[1].nameLabel.text);
		GameFixture.Tap("NextStageButton");
		// curItemId is private; Next moves it to 2 and Prev brings it back to 1.
		Assert.Equal(2, Build.Field<int>(Gui.stages, "curItemId"));
		GameFixture.Tap("PrevStageButton");
		Assert.Equal(1, Build.Field<int>(Gui.stages, "curItemId"));
		Vector2 from = EngineHost.ScreenPoint(GameObject.Find("Stage1"));
		// A 200-pixel drag to the left moves the picker one item forward, from 1 to 2, once 0.5 s
		// of frames let it settle.
		EngineHost.Drag(from, from + new Vector2(-200f, 0f));
		GameFixture.Play(0.5f);
		Assert.Equal(2, Build.Field<int>(Gui.stages, "curItemId"));
		GameFixture.Tap("StagesScrollBar");
		Assert.Equal(3, Build.Field<int>(Gui.stages, "curItemId"));
		Assert.Same(Gui.stages, Current);

		GameFixture.Tap("OtherAppButton2");
		Assert.Contains(EngineHost.log, l => l.StartsWith("Application.OpenURL: market://details?id=com.norvaren.doorsseasons.part2"));

		GameFixture.Tap("Stage2");
		Assert.Equal("STAGE CLOSED", DialogHeader);
		GameFixture.Tap("DialogButton1");
		// Stages[4] is Missed only for the tap and is put back to Locked at once, so the shared
		// stage list is left as it was. The dialog that opened keeps the missed header.
		Stage fifth = StagesManager.Inst.Stages[4];
		fifth.state = State.Missed;
		GameFixture.Tap("Stage5");
		fifth.state = State.Locked;
		Assert.Equal("STAGE MISSED", DialogHeader);
		GameFixture.Tap("DialogButton1");

		// Stage 1 opens the level picker; two back presses then go from levels to stages to the
		// main menu.
		GameFixture.Tap("Stage1");
		Assert.Same(Gui.levels, Current);
		Back();
		Back();
		Assert.Same(Gui.mainMenu, Current);
	}

	[Fact]
	public void LevelPickerShowsTheStagesLevelsAndOpensOnlyAvailableOnes()
	{
		GameFixture.Tap("LevelsButton");
		GameFixture.Tap("Stage1");
		LevelButton[] buttons = Gui.levels.levelButtons;
		// Ten buttons labelled 01 to 10 in two-digit form; only the first uses its available
		// sprite, and the rest use the locked one.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString("00")), buttons.Select(b => b.levelIdLabel.text));
		Assert.Same(buttons[0].availableSprite, buttons[0].image.sprite);
		Assert.All(buttons.Skip(1), b => Assert.Same(b.lockedSprite, b.image.sprite));

		GameFixture.Tap("Level2");
		Assert.Equal("LEVEL CLOSED", DialogHeader);
		GameFixture.Tap("DialogButton1");
		// As with the stage, level 3 is Missed just for the tap and is relocked before the header
		// check.
		Level third = LevelManager.Inst.GetLevel(3);
		third.state = State.Missed;
		GameFixture.Tap("Level3");
		third.state = State.Locked;
		Assert.Equal("LEVEL MISSED", DialogHeader);
		GameFixture.Tap("DialogButton1");
		Assert.Same(Gui.levels, Current);

		// Opening a level gets 3 s of frames to load the game scene.
		GameFixture.Tap("Level1", 3f);
		Assert.Same(Gui.gameScene, Current);
		Assert.Equal("01", Gui.gameScene.guiPanel.levelNumber.text);
		// Closes the game scene with false and waits 3 s to land back on the level picker.
		LevelManager.Inst.CloseGameScene(false);
		GameFixture.Play(3f);
		Assert.Same(Gui.levels, Current);
		Back();
		Back();
		Assert.Same(Gui.mainMenu, Current);
		// Clears whatever progress this run saved, so later tests start with nothing stored.
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void DialogsShowOneAtATimeAndRunTheirButtons()
	{
		int first = 0, second = 0;
		// Each callback counts its calls; tapping the second button must run only the second one
		// and close the dialog.
		DialogManager.Inst.ShowDialog("HEADER", "TEXT", "YES", () => first++, "NO", () => second++);
		GameFixture.Play(1f);
		CustomDialog custom = Gui.dialogController.customDialog;
		Assert.Equal("YES", custom.button1Text.text);
		Assert.True(custom.button2.gameObject.activeSelf);
		GameFixture.Tap("DialogButton2");
		Assert.Equal(new[] { 0, 1 }, new[] { first, second });
		Assert.False(Gui.dialogController.IsActive());

		// With only a header, the second button is hidden.
		DialogManager.Inst.ShowDialog("ONE BUTTON");
		GameFixture.Play(1f);
		Assert.False(custom.button2.gameObject.activeSelf);
		// Opening the more-games dialog while the custom one is up disables the custom one, so
		// only one dialog shows.
		GameFixture.Tap("MoreGamesButton");
		Assert.False(custom.IsEnabled());
		Assert.True(Gui.dialogController.moreGamesDialog.IsEnabled());
		GameFixture.Tap("D3Banner");
		GameFixture.Tap("TwitterButton");
		Assert.Contains(EngineHost.log, l => l.StartsWith("Application.OpenURL: market://details?id=com.example.doors3"));
		Assert.Contains(EngineHost.log, l => l.StartsWith("Application.OpenURL: https://twitter.com/"));
		GameFixture.Tap("MoreGamesDialogBackButton");
		Assert.False(Gui.dialogController.IsActive());

		// The help dialog is opened by scene name and closed with its back button.
		DialogManager.Inst.ShowGameHelpDialog("Scene_MainMenu");
		GameFixture.Play(1f);
		Assert.True(Gui.dialogController.gameHelpDialog.IsEnabled());
		GameFixture.Tap("GameHelpDialogBackButton");
		Assert.False(Gui.dialogController.IsActive());
	}

	[Fact]
	public void SettingsSoundButtonFlipsTheMusicSettingItShows()
	{
		GameFixture.Tap("SettingsButton");
		// The mark reads X while s_music is on and is empty when it is off; the button named
		// SoundButton flips s_music.
		Text mark = Gui.dialogController.settingsDialog.soundValue;
		Assert.Equal("X", mark.text);
		GameFixture.Tap("SoundButton");
		Assert.Equal("", mark.text);
		Assert.Equal(0, PlayerPrefs.GetInt("s_music", 1));
		GameFixture.Tap("SoundButton");
		Assert.Equal("X", mark.text);
		Assert.Equal(1, PlayerPrefs.GetInt("s_music", 0));
		// Escape closes the settings dialog.
		Back();
		Assert.False(Gui.dialogController.IsActive());
	}

	[Fact]
	public void HardwareBackClosesDialogsAndStepsBackThroughTheMenus()
	{
		// On the main menu a back press opens the exit dialog, and a second one closes it.
		Back();
		Assert.True(Gui.dialogController.exitDialog.IsEnabled());
		Back();
		Assert.False(Gui.dialogController.IsActive());
		GameFixture.Tap("LevelsButton");
		GameFixture.Tap("Stage1");
		Back();
		Assert.Same(Gui.stages, Current);
		// While the loading panel is touchable, back is ignored and the stage picker stays
		// current. The flag is cleared before the next back press.
		Gui.loadingPanel.Touchable = true;
		Back();
		Gui.loadingPanel.Touchable = false;
		Assert.Same(Gui.stages, Current);
		Back();
		Assert.Same(Gui.mainMenu, Current);
	}

	[Fact]
	public void DebugConfigShowsTheDebugPanelWhereLogWrites()
	{
		// A debug folder under the prefs directory is passed to each program run.
		string prefs = Path.Combine(GameFixture.PrefsDir, "debug");
		Directory.CreateDirectory(prefs);
		// The run without the extra flag must not print the debug panel. The flagged run must
		// print a line with an fps count and the last log text.
		Assert.DoesNotContain("debug panel", GameFixture.RunProgram("wait 2\n", prefs));
		string output = GameFixture.RunProgram("wait 2\ntap LevelsButton\n", prefs, true);
		Assert.Matches("debug panel: \\d+ fps \\| log: isPrevSceneActive: True", output);
	}

	[Fact]
	public void LogWritesUntaggedTextWithBracesAsItIs()
	{
		// Console logging is on only for these calls and is turned off in finally, so a throwing
		// call cannot leave it on for later tests.
		Config.Inst.logToConsole = true;
		try
		{
			Log.log("Rect {x:0}");
			Log.endLine("{");
			Log.printLines();
		}
		finally
		{
			Config.Inst.logToConsole = false;
		}
		// Both texts reach the log unchanged, so braces are not read as format placeholders; the
		// brace passed to endLine is logged with a trailing newline.
		Assert.True(Logged("Rect {x:0}") && Logged("{\n"));
	}
}
