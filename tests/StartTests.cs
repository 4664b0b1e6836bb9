/*
 * Checks the state reached on start with an empty save: no loading canvas, the main menu current
 * and taking input, and its button reading NEW GAME.
 */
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
}
