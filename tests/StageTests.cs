/*
 * Checks the stage tables: the object and hazard lists each stage state gives, how many objects
 * spawn at once, and how the ground moves and is despawned. The stage and game settings live in
 * static fields on the global classes, so each test first calls Game.Reset or Game.Start.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void StagesGiveTheirListsHazardsAndSpawnCounts()
	{
		Game.Reset();
		GlobalStage.SetStageState(EStageState.E_TUTORIAL);
		GlobalData.m_isTutorial = true;
		Assert.Equal(9, GlobalStage.GetCurrentLevel().Count);
		Assert.Empty(GlobalStage.GetCurrentLevelEx());
		// The stage is not set again here, yet the list changes from nine entries to three, so the
		// tutorial flag is read when GetCurrentLevel is called.
		GlobalData.m_isTutorial = false;
		Assert.Equal(new object[] { EObjectType.ENEMY, EObjectType.BLOCK, EObjectType.SLIDER }, GlobalStage.GetCurrentLevel().ToArray());
		Assert.Equal(1, GlobalStage.GetSpawnNum(0));

		GlobalStage.SetStageState(EStageState.E_BEGINNER);
		Assert.Equal(7, GlobalStage.GetCurrentLevel().Count);
		Assert.Equal(2, GlobalStage.GetSpawnNum(0));

		GlobalStage.SetStageState(EStageState.E_ADVANCED);
		Assert.Equal(EObjectType.SLIDERLEFTRIGHT, GlobalStage.GetCurrentLevel()[7]);
		Assert.Equal(new object[] { EObjectTypeEx.SAW, EObjectTypeEx.SAWEX }, GlobalStage.GetCurrentLevelEx().ToArray());
		Assert.Equal(3, GlobalStage.GetSpawnNum(0));
	}

	[Fact]
	public void ChallengeWalksThroughTheStagesByLevel()
	{
		Game.Reset();
		GlobalStage.SetStageState(EStageState.E_CHALLENGE);
		int[] counts = { 3, 7, 8, 9 };
		for (int step = 0; step < 4; step++)
		{
			// Sets the levels 3, 7, 11 and 15, which must give lists of 3, 7, 8 and 9 entries and,
			// for the first three, spawn counts of 1, 2 and 3.
			GlobalData.m_level = step * 4 + 3;
			Assert.Equal(counts[step], GlobalStage.GetCurrentLevel().Count);
			if (step < 3)
				Assert.Equal(step + 1, GlobalStage.GetSpawnNum(0));
		}
		Assert.Equal(EObjectType.SLIDERCOMBINED, GlobalStage.GetCurrentLevel()[8]);
		Assert.Equal(EObjectTypeEx.ROLLUFO, GlobalStage.GetCurrentLevelEx()[2]);
		// The level is still 15 from the last loop pass; over 400 calls the spawn count at that
		// level must take each value from 2 to 5 and no other.
		int[] spawns = Enumerable.Range(0, 400).Select(GlobalStage.GetSpawnNum).Distinct().OrderBy(n => n).ToArray();
		Assert.Equal(new[] { 2, 3, 4, 5 }, spawns);
	}

	[Fact]
	public void GroundScrollsAtTheGameSpeedAndIsDespawnedBehindTheCamera()
	{
		Game.Start();
		GameObject ground = Game.Find("Ground");
		Assert.Equal(0f, ground.transform.position.z);
		GlobalData.m_speed = 10;
		Engine.Step();
		// One step at speed 10 moves the ground about -0.333 along z, which matches a step of 1/30
		// s.
		Assert.Equal(-10f / 30, ground.transform.position.z, 4);
		Engine.Run(3.4f);
		Assert.True(ground.activeSelf);
		// The ground is despawned between about 3.43 s and 3.63 s of travel, near z -34 to -36 at
		// this speed.
		Engine.Run(0.2f);
		Assert.False(ground.activeSelf);
	}
}
