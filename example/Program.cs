using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the player does (scene 0, which loads scene 1) and plays the engine's part:
/// it reads commands from standard input and, after each, prints what the screen shows.
///   tap NAME      presses and releases the pointer on the object of that name, then plays 1.5 s
///   back          the device's back button, then plays 1.5 s
///   wait SECONDS  plays that long
///   quit          stops (so does the end of input)
/// The log (Debug.Log, analytics, opened URLs, quit) goes to standard error.
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 30f;
	const float SettleTime = 1.5f;

	public static int Main()
	{
		EngineHost.logWriter = Console.Error;
		GameScenes.Register();
		EngineHost.LoadScene(0);
		Console.Write(Describe());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string argument = words.Length > 1 ? words[1].Trim() : "";
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "tap":
					GameObject target = GameObject.Find(argument);
					if (target == null)
					{
						Console.WriteLine("nothing named " + argument + " is on the screen");
						continue;
					}
					EngineHost.Tap(target);
					EngineHost.Run(SettleTime, FrameTime);
					break;
				case "back":
					EngineHost.KeyDown(KeyCode.Escape);
					EngineHost.Run(SettleTime, FrameTime);
					break;
				case "wait":
					float seconds;
					if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					{
						Console.WriteLine("wait takes a number of seconds");
						continue;
					}
					EngineHost.Run(seconds, FrameTime);
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("commands: tap NAME, back, wait SECONDS, quit");
					continue;
			}
			Console.Write(Describe());
		}
		return 0;
	}

	static string OnOff(GUIToggleButton toggle)
	{
		return toggle.state ? "on" : "off";
	}

	/// <summary>What the screen shows: the scene, its buttons, the open dialog, the loading panel.</summary>
	public static string Describe()
	{
		var sb = new StringBuilder();
		if (GameObject.Find("LoadingCanvas"))
			sb.AppendLine("loading screen");
		GameObject canvas = GameObject.Find("CanvasGUI");
		if (canvas == null)
			return sb.ToString();
		GUIController gui = canvas.GetComponent<GUIController>();
		Norvaren.Scene scene = Managers.SceneManager.Inst.CurScene;
		bool shown = scene && scene.canvasGroup.blocksRaycasts && gui.graphicRaycasters[0].enabled;
		sb.AppendLine("scene: " + (scene ? scene.GetType().Name : "none") + (shown ? "" : " (changing)"));
		if (scene is MainMenuScene)
		{
			MainMenuScene menu = (MainMenuScene)scene;
			sb.AppendLine("  play: " + menu.playButtonText.text + " | sound: " + OnOff(menu.audioSettingsPanel.audioVolumeButton)
				+ " | music: " + OnOff(menu.audioSettingsPanel.musicVolumeButton));
		}
		else if (scene is StagesScene)
		{
			StagesScene stages = (StagesScene)scene;
			sb.AppendLine("  current stage: " + Build.Field<int>(stages, "curItemId"));
			foreach (StageButton stage in stages.stageButtons)
			{
				Sprite sprite = stage.image.sprite;
				string state = sprite == stage.lockedSprite ? "closed" : sprite == stage.missedSprite ? "missed" : "open";
				sb.AppendLine("  " + stage.name + ": " + stage.nameLabel.text + " [" + state + "]");
			}
		}
		else if (scene is LevelsScene)
		{
			LevelsScene levels = (LevelsScene)scene;
			sb.AppendLine("  levels: " + string.Join(" ", levels.levelButtons.Select(b =>
				b.levelIdLabel.text + ":" + (b.image.sprite == b.lockedSprite ? "closed" : b.image.sprite == b.missedSprite ? "missed"
					: b.coverImage.color.a > 0f && b.coverImage.sprite == b.completedIndicator ? "completed" : "open"))));
		}
		else if (scene is GameScene)
		{
			GameGUIPanel panel = ((GameScene)scene).guiPanel;
			sb.AppendLine("  level: " + panel.levelNumber.text);
			LevelController level = LevelManager.Inst.LevelController;
			if (level)
			{
				bool opened = level.doorController.transform.localScale.x < 0.99f;
				sb.AppendLine("  door: " + (opened ? "open" : "closed") + " | exit: " + (level.exitController && level.exitController.exit.activeSelf ? "shown" : "hidden"));
			}
			string items = string.Join(", ", panel.inventoryController.slots.Where(s => s.Item).Select(s => s.Item.name + (s.IsActive ? " (selected)" : "")));
			if (items.Length > 0)
				sb.AppendLine("  inventory: " + items);
			if (panel.pauseMenu.IsShowed)
				sb.AppendLine("  pause menu: CONTINUE, RESTART, SKIP, EXIT, RATE US | sound: " + OnOff(panel.pauseMenu.audioSettingsPanel.audioVolumeButton)
					+ " | music: " + OnOff(panel.pauseMenu.audioSettingsPanel.musicVolumeButton));
			if (panel.keyboard.isShowed)
				sb.AppendLine("  keypad: " + panel.keyboard.dial.text);
		}
		DialogController dialogs = gui.dialogController;
		if (dialogs.IsActive())
		{
			DialogBase dialog = new DialogBase[] { dialogs.customDialog, dialogs.gameHelpDialog, dialogs.rateUsDialog, dialogs.moreGamesDialog, dialogs.settingsDialog, dialogs.exitDialog }
				.FirstOrDefault(d => d.IsEnabled());
			if (dialog != null)
			{
				string texts = string.Join(" | ", dialog.GetComponentsInChildren<Text>(false).Select(t => t.text).Where(t => t.Length > 0));
				sb.AppendLine("dialog: " + dialog.GetName() + (dialog is SettingsDialog ? " | sound mark: [" + ((SettingsDialog)dialog).soundValue.text + "]" : "") + (texts.Length > 0 ? " | " + texts : ""));
			}
		}
		if (gui.debugPanel.gameObject.activeInHierarchy)
			sb.AppendLine("debug panel: " + gui.debugPanel.fpsCounter.GetComponent<Text>().text + " | log: "
				+ gui.debugPanel.logText.text.Split('\n').LastOrDefault(l => l.Length > 0));
		if (gui.loadingPanel.IsActive)
			sb.AppendLine("loading panel");
		return sb.ToString();
	}
}
