/*
 * Checks how level and stage states are read from saved preferences when nothing, or only part of
 * the progress, is stored. It builds fresh Level, Stage and manager objects for this. Each test
 * clears the preferences before and after, and the configured level count is restored, so other
 * tests in the collection start from an empty save.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the start rests on: level and stage states read from the save.</summary>
[Collection("game")]
public class ProgressRulesTests
{
	[Fact]
	public void NothingSavedIsLockedButLevelOneAndStageOneBecomeAvailable()
	{
		PlayerPrefs.DeleteAll();
		var level = new Level(5);
		level.ReadState();
		Assert.Equal(State.Locked, level.state);
		var first = new Level(1);
		first.ReadState();
		// Reading level 1 makes it Available and writes that state back under Level_001.
		Assert.Equal(State.Available, first.state);
		Assert.Equal((int)State.Available, PlayerPrefs.GetInt("Level_001", 0));
		var beyond = new Level(GameScenes.LevelsCount + 1);
		beyond.ReadState();
		// A level number past the level count reads as Missed.
		Assert.Equal(State.Missed, beyond.state);

		var stage = new Stage(3, "Toys Box");
		stage.ReadState();
		Assert.Equal(State.Locked, stage.state);
		var firstStage = new Stage(1, "Christmas Box");
		firstStage.ReadState();
		Assert.Equal(State.Available, firstStage.state);
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void LevelManagerUnlocksOnlyTheFirstLockedLevelAfterACompletedOne()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Level_002", (int)State.Completed);
		PlayerPrefs.SetInt("Level_003", (int)State.Completed);
		PlayerPrefs.SetInt("Level_006", (int)State.Completed);
		var go = new GameObject("TestLevelManager");
		LevelManager manager = go.AddComponent<LevelManager>();
		// With levels 2, 3 and 6 completed, level 4 opens as the first locked level after them.
		// Level 5 stays locked, and so does level 7, even though level 6 before it is completed.
		Assert.Equal(State.Available, manager.GetLevel(4).state);
		Assert.Equal(State.Locked, manager.GetLevel(5).state);
		Assert.Equal(State.Locked, manager.GetLevel(7).state);

		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Level_002", (int)State.Available);
		// A second manager on the same object reads the new save. Level 3 stays locked because
		// level 2 is only Available.
		LevelManager notCompleted = go.AddComponent<LevelManager>();
		Assert.Equal(State.Locked, notCompleted.GetLevel(3).state);
		Object.Destroy(go);
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void StagesPastConfigsLevelsAreMissed()
	{
		PlayerPrefs.DeleteAll();
		Config.Inst.levelsCount = 25;
		try
		{
			var go = new GameObject("TestStagesManager");
			Stage[] stages = go.AddComponent<StagesManager>().Stages;
			// The stage array stays readable after its object is destroyed.
			Object.Destroy(go);
			Assert.Equal(State.Available, stages[0].state);
			Assert.Equal(State.Locked, stages[1].state);
			Assert.Equal(State.Locked, stages[2].state);
			// With the level count cut to 25, the fourth stage reads as Missed and the fifth shows
			// the after-update alias.
			Assert.Equal(State.Missed, stages[3].state);
			Assert.Equal("AFTER UPDATE!", stages[4].alias);
		}
		finally
		{
			// Restores the default count for later tests.
			Config.Inst.levelsCount = GameScenes.LevelsCount;
			PlayerPrefs.DeleteAll();
		}
	}
}
