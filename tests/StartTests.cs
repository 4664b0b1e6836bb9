using System.IO;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StartTests
{
	[Fact]
	public void StartShowsTheMainMenuWithNewGameOnAnEmptySave()
	{
		Assert.False(GameObject.Find("LoadingCanvas"));
		Managers.SceneManager scenes = Managers.SceneManager.Inst;
		MainMenuScene menu = GameFixture.Gui.mainMenu;
		Assert.Same(menu, scenes.CurScene);
		Assert.True(menu.canvasGroup.blocksRaycasts);
		Assert.True(GameFixture.Gui.graphicRaycasters[0].enabled);
		Assert.Equal("NEW GAME", menu.playButtonText.text);
	}

	[Fact]
	public void StartAfterLevelTwoIsSavedUnlockedShowsPlay()
	{
		string prefs = Path.Combine(GameFixture.PrefsDir, "level2");
		Directory.CreateDirectory(prefs);
		File.WriteAllText(Path.Combine(prefs, "playerprefs.txt"), "Level_002\t2\n");
		string output = GameFixture.RunProgram("wait 2\n", prefs);
		Assert.Contains("scene: MainMenuScene\n  play: PLAY", output);
	}
}
