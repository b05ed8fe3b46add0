/*
 * Boots the game once inside the test process and drives its DataManager directly: hearts spent
 * and refilled by elapsed time, scores compared with the stage best, and stage clears that move
 * stage_num and clear_step. All tests share that one instance, so each first resets the data or
 * tops the hearts up to five before relying on them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The heart and score rules of DataManager, on the game booted in this process to its main menu
/// (signed out, so nothing is sent to a server).
/// </summary>
public class DataManagerTests
{
	static readonly DataManager Data = Boot();

	static DataManager Boot()
	{
		// A fresh folder is set only when none is given, so a persistent path already set is kept.
		if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", HostRun.NewDevice());
		HostRun.NewProcess();
		EngineHost.LogSink = line => { };
		Host.Boot("PLATFORM_DRGNCR_AND", "Android");
		Host.Frames(10);
		Assert.Equal("Main", Application.loadedLevelName);
		return StateManager.getinstance.data;
	}

	[Fact]
	public void HeartsAreSpentThenRefillOneAtATimeUpToFive()
	{
		// Adds whatever brings the count to five, so hearts left by other tests do not matter.
		Data.addHeart("test", 5 - Data.heart);
		Assert.Equal(0f, Data.getFullLeftTime);
		Data.timeUpdate(5000f);
		Assert.Equal(5, Data.heart);

		Assert.Equal(2, Data.useHeart(3, "use_product"));
		// Three spent from five leaves three missing at 600 seconds each, 1800 seconds in all.
		Assert.Equal(600f + 2 * 600f, Data.getFullLeftTime);
		Data.timeUpdate(599f);
		Assert.Equal(2, Data.heart);
		Data.timeUpdate(1f);
		Assert.Equal(3, Data.heart);
		Assert.Equal(600f, Data.heartTime);
		// Moving heartTime back 5000 seconds covers more than the two refills still owed, and the
		// count stops at five.
		Data.heartTime -= 5000f;
		Assert.Equal(5, Data.heart);
		Assert.Equal(0f, Data.getFullLeftTime);

		Assert.Equal(0, Data.useHeart(7, "use_product"));
	}

	[Fact]
	public void AScoreIsARecordOnlyWhenItBeatsTheStagesBest()
	{
		Data.dataReset();
		ResultData first = Data.setScore(0, "1_0", 500, false);
		Assert.True(first.newRec);
		Assert.Equal(0, first.starCunt);
		Assert.False(Data.setScore(0, "1_0", 400, false).newRec);
		Assert.Equal(500, Data.bestScore);

		Assert.True(Data.setScore(-1, "0_0", 900, true).newRec);
		Assert.Equal(500, Data.bestScore);
		Assert.Equal(0, Data.getStarStage("0_0"));
	}

	[Fact]
	public void ClearingTheNextStageInOrderOpensTheNextModeAndTheFifthTheNextStep()
	{
		Data.dataReset();
		ResultData rd = Data.setScore(0, "1_0", 100, true);
		Assert.Equal(1, rd.starCunt);
		Assert.Equal(1, Data.getStarStage("1_0"));
		Assert.Equal(1, Data.stage_num);
		Assert.True(StateManager.getinstance.lsFirstModeClear);

		Data.setScore(0, "1_0", 100, true);
		Assert.Equal(1, Data.stage_num);

		for (int stage = 1; stage < 5; stage++)
			Data.setScore(stage, (stage + 1) + "_0", 100, true);
		Assert.Equal(5, Data.stage_num);
		Assert.Equal(2, Data.clear_step);
		Assert.True(StateManager.getinstance.lsFirstStepClear);
	}
}
