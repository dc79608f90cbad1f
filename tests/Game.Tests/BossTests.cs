/*
 * Tests the monsters and bosses of missions 1 to 3. The tests walk into fight zones, wait for each
 * attack to appear, and knock out the monsters. They then check the kill counters, the unlocks,
 * the victory music, the ad count and the scene loaded next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterAndBossTests
{
	// fights on unhurt (keeping that far from the nearest monster, if asked) until an object of that name is in the scene
	static GameObject waitFor(string name, float seconds, float keep = 0)
	{
		// One step per host frame: for example, 120 s at a 1/60 s frame time gives 7200 steps.
		for (int frame = 0; frame < seconds / Host.frameTime; frame++)
		{
			var g = GameObject.Find(name);
			if (g != null) return g;
			// hp is reset to 100 every frame, so the player never dies while waiting.
			GlobalVar.hp = 100;
			var near = Stage.monsters().OrderBy(m => Mathf.Abs(m.transform.position.x - Stage.player.position.x)).FirstOrDefault();
			// Every 30 frames the player steps keep units to the left of the nearest monster, by x
			// distance, to stay out of reach while it attacks.
			if (keep > 0 && frame % 30 == 0 && near != null) Stage.walkTo(near.transform.position.x - keep, 1);
			Host.run(Host.frameTime);
		}
		return null;
	}

	[Fact]
	public void missionTwoMonstersThrowKnivesAndIceAndDieWithExpAndMoney()
	{
		Stage.start("Mission2_3");
		Stage.walkTo(19);
		Assert.NotNull(waitFor("Knife(Clone)", 120, 3.5f));
		Stage.clearZone();
		Assert.True(GlobalVar.exp > 0);
		// The M23 kill counter reads 1 after the first zone and 3 after the second.
		Assert.Equal(1, PlayerPrefs.GetInt("aHunM23"));
		Stage.walkTo(43);
		Assert.NotNull(waitFor("IceBolt(Clone)", 60, 4));
		Stage.knockOutAll();
		Assert.Equal(3, PlayerPrefs.GetInt("aHunM23"));
		Assert.Equal(1, PlayerPrefs.GetInt("aHunM22"));
		Assert.NotNull(GameObject.Find("Money(Clone)"));
		Host.run(8);
		Assert.Equal("Mission2_4", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void missionThreeMonstersShootBulletsAndArrowsAndDie()
	{
		Stage.start("Mission3_3");
		Stage.walkTo(19);
		Assert.NotNull(waitFor("MagicBullet(Clone)", 60, 5.5f));
		Stage.clearZone();
		Assert.Equal(1, PlayerPrefs.GetInt("aHunM31"));
		Assert.Equal(1, PlayerPrefs.GetInt("aHunM33"));
		Stage.walkTo(43);
		Assert.NotNull(waitFor("BoneArrow(Clone)", 60, 5.5f));
		Stage.knockOutAll();
		Host.run(8);
		Assert.Equal("Mission3_4", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void aKnifeMetByTheSwingingSwordDoesNoDamage()
	{
		Stage.start("Mission2_1");
		// The knife prefab is taken from the first zone monster's ScriptAI2_1.
		var knife = Play.find<ScriptMissionInit>("0INIT").fightZoneMonster[0].GetComponent<ScriptAI2_1>().knifeThrow;
		var p = Stage.player;
		foreach (bool swing in new[] { true, false })
		{
			GlobalVar.hp = 100;
			if (swing) Stage.press(KeyCode.K);
			// Each knife starts 2.5 to the right of the player and 1 up, facing left toward the
			// player.
			Object.Instantiate(knife, p.position + new Vector3(2.5f, 1, 0), Quaternion.LookRotation(Vector3.left));
			Host.run(0.5f);
			// hp stays at 100 only in the round with the swing.
			Assert.Equal(swing, GlobalVar.hp == 100);
			// The extra 1.5 s lets the first knife finish before the second round.
			Host.run(1.5f);
		}
	}

	[Fact]
	public void theFirstBossIntroducesItselfSendsRunnersAndItsDeathEndsTheMission()
	{
		Stage.start("Mission1_4");
		Stage.walkTo(19);
		var boss = Stage.monsters()[0];
		Host.run(4);
		// After 4 s of introduction the boss's first child is shown.
		Assert.True(boss.transform.GetChild(0).renderer.enabled);
		Assert.NotNull(waitFor("Kiki(Clone)", 60, 1.5f));
		var bar = GameObject.Find("Boss HP_Bar").transform;
		boss.SendMessage("messageGetDamage", 100f);
		Host.run(0.1f);
		// A 100-point hit must shorten the bar without emptying it.
		Assert.InRange(bar.localScale.y, 0.1f, 0.99f);
		Stage.knockOut(boss);
		Host.run(2.5f);
		var music = GameObject.Find("XSoundSceneControl");
		// The boss's death switches the stage music to its victory clip.
		Assert.Same(music.GetComponent<ScriptSoundControl>().soundVictory, music.audio.clip);
		Assert.Equal(2, PlayerPrefs.GetInt("missionUnlock"));
		Assert.Equal(1, PlayerPrefs.GetInt("aWoodsman"));
		Host.run(20);
		Assert.Equal("EndMission1", Application.loadedLevelName);
		// Exactly one full-screen ad is counted on the way to the mission's end scene.
		Assert.Equal(1, LunarAdmob.cur.fullScreenShown);
	}

	[Fact]
	public void theSecondBossRainsIceAndItsDeathEndsTheMission()
	{
		Stage.start("Mission2_4");
		Stage.walkTo(19);
		Assert.NotNull(waitFor("IceDrop(Clone)", 90));
		Stage.knockOut(Stage.monsters()[0]);
		Host.run(20);
		Assert.Equal("EndMission2", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("missionUnlock"));
		Assert.Equal(1, PlayerPrefs.GetInt("aSnowman"));
	}

	[Fact]
	public void theThirdBossSummonsWhoseDeathsItCountsAndItsDeathEndsTheMission()
	{
		Stage.start("Mission3_4");
		// The language is Chinese, so the achievement name checked below is its Chinese spelling.
		LocalizeManager.language = Language.Cn;
		Stage.walkTo(19);
		var boss = Stage.monsters()[0];
		Assert.NotNull(waitFor("Summon(Clone)", 120));
		Host.run(3);
		int count = Stage.field<int>(boss.GetComponent<ScriptAI3_Boss>(), "countSummon");
		Stage.knockOut(GameObject.Find("Summon(Clone)"));
		// Killing one summon lowers the boss's countSummon by exactly one.
		Assert.Equal(count - 1, Stage.field<int>(boss.GetComponent<ScriptAI3_Boss>(), "countSummon"));
		Stage.knockOut(boss);
		Assert.Contains("黑暗勇士", GlobalVar.achiveUnlock);
		Host.run(20);
		Assert.Equal("EndMission3", Application.loadedLevelName);
		Assert.Equal(4, PlayerPrefs.GetInt("missionUnlock"));
	}
}
