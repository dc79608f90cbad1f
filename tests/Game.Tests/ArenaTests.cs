/*
 * Tests the arena's waves, kill count and high score, then the cut scenes and the stage picker.
 * Each test starts a scene, advances time in set steps and clicks objects by name. It then checks
 * the labels, the saved preferences and the scene that was loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaCutSceneAndPickerTests
{
	[Fact]
	public void theArenaSendsWavesCountsKillsAndADeathShowsTheResultAndKeepsTheHighScore()
	{
		Stage.start("MissionArena");
		var arena = Play.find<ScriptArenaInit>("0INIT");
		Stage.walkTo(19);
		Host.run(0.1f);
		Assert.True(GlobalVar.fightMode);
		Assert.Equal(3, Stage.monsters().Length);
		Stage.knockOutAll();
		Host.run(0.1f);
		Assert.Equal("3", arena.showKillCount.shownText);
		// Three monsters not in their Die event after the kills: a new wave has come.
		Assert.Equal(3, Stage.monsters().Count(m => Stage.field<object>(Stage.ai(m), "aiEvent").ToString() != "Die"));
		// A saved high score of 2 is below this run's 3 kills, so the death must raise it.
		PlayerPrefs.SetInt("arenaKillCount", 2);
		// A hit of 500 is well over the 100 hp the player is reset to.
		Stage.player.SendMessage("messageGetDamage", 500f);
		Host.run(8);
		Assert.NotNull(GameObject.Find("ResultPanel"));
		Host.run(1);
		Assert.Equal(3, PlayerPrefs.GetInt("arenaKillCount"));
		Assert.Equal("3", arena.txtYouScore.shownText);
		Assert.Empty(Stage.monsters());
		Assert.Equal(100, GlobalVar.hp);
		// After the result the player is back at x 4 with full hp and a kill count of 0.
		Assert.Equal(4, Stage.player.position.x, 0);
		Assert.Equal("0", arena.showKillCount.shownText);
		// After four more seconds the result panel is gone again, matching ScriptInterfaceResult's
		// default showTime of 4.
		Host.run(4);
		Assert.Null(GameObject.Find("ResultPanel"));
	}

	[Fact]
	public void aLowerScoreLeavesTheHighScore()
	{
		Stage.start("MissionArena");
		var arena = Play.find<ScriptArenaInit>("0INIT");
		// This time the saved 50 beats the score of 0, so the high score must stay.
		PlayerPrefs.SetInt("arenaKillCount", 50);
		Stage.player.SendMessage("messageGetDamage", 500f);
		Host.run(10);
		Assert.Equal(50, PlayerPrefs.GetInt("arenaKillCount"));
		Assert.Equal("50", arena.txtHighScore.shownText);
	}

	static string text(string name) { return Play.find<UILabel>(name).text; }

	[Fact]
	public void aCutSceneTellsItsLinesLetterByLetterAndGoesOnToItsStage()
	{
		Play.start("CutSceneMission2");
		Host.run(2.5f);
		Assert.Equal("Snow Witch", text("TxtTopName"));
		Assert.Equal("Adventurer", text("TxtUnderName"));
		Host.run(1.2f);
		string part = text("TxtTop");
		// 1.2 s into a line only part of it is shown, between 1 and 20 letters.
		Assert.InRange(part.Length, 1, 20);
		// Clicking the black bar shows the whole line at once.
		Assert.True(Host.click("BlackCutTop"));
		Assert.Equal("The valley is frozen and its people have fled.", text("TxtTop"));
		Host.run(2.2f);
		Assert.Equal("", text("TxtTop"));
		Host.run(20);
		Assert.Equal("Mission2_1", Application.loadedLevelName);
	}

	[Fact]
	public void skipLeavesTheCutSceneAtOnce()
	{
		Play.start("CutSceneMission3");
		Host.run(3.5f);
		Assert.True(Host.click("Skip"));
		Host.run(1.1f);
		Assert.Equal("Mission3_1", Application.loadedLevelName);
	}

	[Fact]
	public void theStagePickerLoadsTheChosenStage()
	{
		Play.start("StagePicker");
		Host.run(0.1f);
		Host.button("Mission 3-Boss");
		Host.run(0.1f);
		Assert.Equal("Mission3_4", Application.loadedLevelName);
	}
}
