using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>
/// One game started as the player starts it (scene 0 loading scene 1) on an empty save, shared by
/// every test: the game's singletons live for the whole process.
/// </summary>
public class GameFixture
{
	public static readonly string PrefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public GameFixture()
	{
		Directory.CreateDirectory(PrefsDir);
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", PrefsDir);
		EngineHost.logWriter = null;
		GameScenes.Register();
		EngineHost.LoadScene(0);
		Play(3f);
	}

	public static GUIController Gui
	{
		get { return GameObject.Find("CanvasGUI").GetComponent<GUIController>(); }
	}

	public static void Play(float seconds)
	{
		EngineHost.Run(seconds, 1f / 30f);
	}

	/// <summary>Taps the object of that name as the player does and plays on for a while.</summary>
	public static void Tap(string name, float seconds = 1.5f)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, name + " is not on the screen");
		EngineHost.Tap(go);
		Play(seconds);
	}

	/// <summary>Keeps what a test's play changes from reaching the next test: on Dispose the
	/// levels and stages get their states back, the save is emptied and the player returns to the
	/// main menu through the game's own screens.</summary>
	public sealed class Progress : IDisposable
	{
		readonly State[] levels = Array.ConvertAll(LevelManager.Inst.Levels, l => l.state);
		readonly State[] stages = Array.ConvertAll(StagesManager.Inst.Stages, s => s.state);

		public void Dispose()
		{
			for (int i = 0; i < levels.Length; i++)
				LevelManager.Inst.Levels[i].state = levels[i];
			for (int i = 0; i < stages.Length; i++)
				StagesManager.Inst.Stages[i].state = stages[i];
			if (Gui.dialogController.IsActive())
				Gui.dialogController.HidePanel();
			Gui.gameScene.guiPanel.pauseMenu.CheckForHide();
			if (Managers.SceneManager.Inst.CurScene is GameScene)
				LevelManager.Inst.CloseGameScene(false);
			Play(3f);
			for (int i = 0; i < 3 && !(Managers.SceneManager.Inst.CurScene is MainMenuScene); i++)
			{
				Managers.SceneManager.Inst.OnBackButtonPressed();
				Play(1.5f);
			}
			PlayerPrefs.DeleteAll();
		}
	}

	/// <summary>Enters level 1 through the game's flow (the inventory and the keypad are the game
	/// scene's), runs the test there, sees it log no error and leaves as Progress does.</summary>
	public static void InGame(Action test)
	{
		int errors = EngineHost.errors.Count;
		using (new Progress())
		{
			Managers.SceneManager.Inst.ChangeScene(1);
			Play(3f);
			test();
			Assert.Equal(errors, EngineHost.errors.Count);
		}
	}

	/// <summary>Runs the start command's program in its own process with a save folder and typed
	/// input, and returns what it prints.</summary>
	public static string RunProgram(string input, string prefsDir, bool debug = false)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false
		};
		start.Environment["PLAYERPREFS_DIR"] = prefsDir;
		start.Environment["CONFIG_DEBUG"] = debug ? "1" : "0";
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(input);
			process.StandardInput.Close();
			process.ErrorDataReceived += (s, e) => { };
			process.BeginErrorReadLine();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
			return output;
		}
	}
}
