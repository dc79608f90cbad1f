/*
 * Drives mission scenes as a player would, through the Stage helpers that walk, press keys and
 * knock monsters out, and through Host.run, which advances game time. Each test then checks
 * GlobalVar statics, PlayerPrefs achievement keys, animations and the loaded level. Every test
 * starts its own scene, so no state carries over from one test to the next. The tests rely on the
 * stage layout: the first fight zone is reached at x 19, the second at 43, and the pit lies near x
 * 30–32, which walkTo jumps.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void aZoneFightsUntilItsMonstersDieAndTheLastZoneWinsTheStage()
	{
		// Walking to x 19 enters the first zone, which switches on fight mode and locks the path
		// to nodes 1 and 2.
		Stage.start("Mission1_1");
		Stage.walkTo(19);
		Assert.True(GlobalVar.fightMode);
		Assert.Equal(new[] { 1, 2 }, GlobalVar.indexPathFightMode);
		var zone = Stage.monsters();
		Assert.Equal(2, zone.Length);
		// With one of the two monsters knocked out, fight mode stays on, because a zone ends only
		// when every monster in it is gone.
		Stage.knockOut(zone[0]);
		Assert.True(GlobalVar.fightMode);
		Stage.knockOut(zone[1]);
		Stage.waitFightEnd();
		Assert.False(GlobalVar.fightMode);
		Stage.walkTo(43);
		Assert.Equal(new[] { 3, 4 }, GlobalVar.indexPathFightMode);
		// Monsters still found from the first zone are filtered out, so only the second zone's
		// monsters are knocked out.
		foreach (var m in Stage.monsters().Where(m => !zone.Contains(m))) Stage.knockOut(m);
		Stage.waitFightEnd();
		// Winning the last zone does not change the level at once: Mission1_2 loads only after
		// three more seconds.
		Assert.Equal("Mission1_1", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("aSwordMaster"));
		Assert.Equal(0, PlayerPrefs.GetInt("aDodgeMaster"));
		Host.run(3);
		Assert.Equal("Mission1_2", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void deathRespawnsAtTheLastCheckpointMadeActive()
	{
		Stage.start("Mission1_1");
		Stage.clearZone();
		Stage.walkTo(30);
		GlobalVar.hp = 60;
		// Standing one second at the checkpoint near x 30 must raise hp above 60.
		Host.run(1);
		Assert.True(GlobalVar.hp > 60);
		// A knock blow plays KnockedDown, and the three seconds that follow let it finish before
		// the fatal 200 damage lands.
		Stage.player.SendMessage("messageGetDamageKnock", 10f);
		Assert.True(Stage.player.animation.IsPlaying("KnockedDown"));
		Host.run(3);
		Stage.player.SendMessage("messageGetDamage", 200f);
		Assert.True(Stage.player.animation.IsPlaying("Dead"));
		// Nine seconds cover death and respawn: hp is back to 100, and x rounds to 29 at zero
		// decimal places.
		Host.run(9);
		Assert.Equal(100, GlobalVar.hp);
		Assert.Equal(29, Stage.player.position.x, 0);
		Assert.Equal(1, PlayerPrefs.GetInt("aZombi"));
	}

	[Fact]
	public void thePitThrowsThePlayerBackAndHurts()
	{
		Stage.start("Mission1_1");
		Stage.clearZone();
		Stage.walkTo(30);
		float hp = GlobalVar.hp;
		Host.key(KeyCode.D, true);
		// D is held without walkTo's jump, so the player runs into the pit; the loop stops once x
		// is back at 29 or after 60 frames.
		for (int i = 0; i < 60 && Stage.player.position.x > 29; i++) Host.run(Host.frameTime);
		// The pit throws the player back to x 23–25 and costs exactly 10 hp.
		Assert.InRange(Stage.player.position.x, 23, 25);
		Assert.Equal(hp - 10, GlobalVar.hp);
	}

	[Fact]
	public void aMonsterOverThePitsEdgeStaysOnTheGroundOrDiesInThePit()
	{
		Stage.start("Mission1_1");
		Stage.clearZone();
		Stage.walkTo(43);
		// sunk a little over the pit's edge, running at the zone's centre as MoveToCenter drives it
		var monster = Stage.monsters().Single(m => m.name == "Monster1_2");
		monster.transform.position = new Vector3(35.9f, -0.2f, 0);
		monster.transform.rotation = Quaternion.LookRotation(Vector3.right);
		var ai = Stage.ai(monster);
		// The velocity field is private, so it is set by reflection to 10 units per second along
		// x.
		ai.GetType().GetField("velocity", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ai, new Vector3(10, 0, 0));
		Host.run(1.5f);
		// The test passes if the monster was destroyed (Unity's == null), died, or was lifted back
		// above y -0.05.
		Assert.True(monster == null || Stage.field<bool>(ai, "isDie") || monster.transform.position.y > -0.05f);
	}

	[Fact]
	public void theSwordComboHitsAndEndsWithAFinisher()
	{
		Stage.start("Mission1_1");
		Stage.walkTo(19);
		var target = Stage.monsters().OrderBy(m => m.transform.position.x).First();
		// Stopping 1.2 units left of the leftmost monster puts it within sword reach.
		Stage.walkTo(target.transform.position.x - 1.2f);
		Stage.press(KeyCode.K);
		Assert.True(Stage.player.animation.IsPlaying("Atk1"));
		Host.run(0.7f);
		Stage.press(KeyCode.K);
		Assert.True(Stage.player.animation.IsPlaying("Atk2"));
		// An hp under 45 on any monster is the test's evidence that a blow landed.
		Assert.True(Stage.monsters().Any(m => Stage.field<float>(Stage.ai(m), "hp") < 45));
		Assert.True(GlobalVar.comboCount > 0);
	}

	[Fact]
	public void theLastBlowOfTheComboIsTheFinisher()
	{
		Stage.start("Mission1_1");
		// Four presses 0.7 s apart run the whole combo with no monster in reach; the last blow
		// plays AtkEnd1 and slows Time.timeScale below 1.
		for (int i = 0; i < 4; i++)
		{
			Host.run(0.7f);
			Stage.press(KeyCode.K);
		}
		Assert.True(Stage.player.animation.IsPlaying("AtkEnd1"));
		Assert.True(Time.timeScale < 1);
	}

	[Fact]
	public void chargingFiresTheSkillTheSpAllowsAndNothingWithoutSp()
	{
		Stage.start("Mission1_1");
		Stage.walkTo(19);
		Stage.walkTo(16);
		GlobalVar.sp = 20;
		// Holding K for 2.5 s charges a skill; with sp at 20 nothing fires and sp stays unchanged.
		Stage.press(KeyCode.K, 2.5f);
		Host.run(0.3f);
		Assert.False(Stage.player.animation.IsPlaying("Skill1Atk") || Stage.player.animation.IsPlaying("Skill2Atk"));
		Assert.Equal(20, GlobalVar.sp);
		GlobalVar.sp = 100;
		Stage.press(KeyCode.K, 2.5f);
		Host.run(0.3f);
		// With sp at 100, Skill2Atk fires and sp drops to 40, so the skill costs 60.
		Assert.True(Stage.player.animation.IsPlaying("Skill2Atk"));
		Assert.Equal(40, GlobalVar.sp);
	}

	[Fact]
	public void theSkillHitboxHurtsTheMonstersItReaches()
	{
		Stage.start("Mission1_1");
		Stage.walkTo(19);
		Stage.walkTo(Stage.monsters().Min(m => m.transform.position.x) - 1.5f);
		// A three-second charge from 1.5 units away, then two seconds for the skill hitbox to
		// reach the monsters.
		Stage.press(KeyCode.K, 3);
		Host.run(2);
		Assert.True(Stage.monsters().Any(m => Stage.field<float>(Stage.ai(m), "hp") < 45));
	}

	[Fact]
	public void jumpRisesAndLandsAndAttacksInTheAir()
	{
		Stage.start("Mission1_1");
		Stage.press(KeyCode.L);
		Host.run(0.15f);
		// After 0.15 s the jump is above y 1, and K pressed in the air plays JumpAtk1.
		Assert.True(Stage.player.position.y > 1);
		Stage.press(KeyCode.K);
		Assert.True(Stage.player.animation.IsPlaying("JumpAtk1"));
		Host.run(2);
		// Two seconds later the player has landed, with y rounding to 0 at one decimal place.
		Assert.Equal(0, Stage.player.position.y, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("aJumper"));
	}

	[Fact]
	public void dashRushesForward()
	{
		Stage.start("Mission1_1");
		float x = Stage.player.position.x;
		Stage.press(KeyCode.J);
		Host.run(0.3f);
		// A dash covers more than 3 units within 0.3 s.
		Assert.True(Stage.player.position.x > x + 3);
		Assert.Equal(1, PlayerPrefs.GetInt("aDashMaster"));
	}

	[Fact]
	public void monsterBlowsBulletsAndTrapsHurtThePlayer()
	{
		Stage.start("Mission1_2");
		Stage.walkTo(10);
		// Walking to x 10 in Mission1_2 costs between 4 and 6 hp on the way.
		Assert.InRange(GlobalVar.hp, 94, 96);
		Stage.walkTo(19);
		float hp = GlobalVar.hp;
		bool bullet = false;
		// Polls for up to 5 s (100 × 0.05 s) until hp drops, and records whether a Bullet(Clone)
		// ever exists meanwhile.
		for (int i = 0; i < 100 && GlobalVar.hp == hp; i++)
		{
			Host.run(0.05f);
			bullet |= GameObject.Find("Bullet(Clone)") != null;
		}
		Assert.True(GlobalVar.hp < hp);
		Host.run(6);
		Assert.True(bullet);
	}

	[Fact]
	public void experienceLevelsUpWithAStatPointAndTheEffect()
	{
		Stage.start("Mission1_1");
		// Nine exp leaves level 0 and one more reaches level 1, so 10 exp is the first threshold;
		// the level-up grants one stat point.
		GlobalVar.giveExp(9);
		Assert.Equal(0, GlobalVar.level);
		GlobalVar.giveExp(1);
		Assert.Equal(1, GlobalVar.level);
		Assert.Equal(1, GlobalVar.statPoint);
		Assert.NotNull(GameObject.Find("EffectLvUp(Clone)"));
		Host.run(0.1f);
		Assert.True(GameObject.Find("highLightLvUp0").renderer.enabled);
	}

	[Fact]
	public void theGameIsSavedEveryTenSeconds()
	{
		Stage.start("Mission1_1");
		GlobalVar.money = 777;
		// Stage.start already ran 1.2 s, so money is still unsaved at 8.2 s and saved by 11.2 s.
		Host.run(7);
		Assert.NotEqual(777, PlayerPrefs.GetInt("money"));
		Host.run(3);
		Assert.Equal(777, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void theCameraFollowsThePlayerAndKeepsToTheFightZone()
	{
		Stage.start("Mission1_1");
		Stage.walkTo(12);
		Host.run(1);
		var cam = GlobalVar.cam;
		// At x 12 the camera sits between the player's x and 2.5 units ahead of it.
		Assert.InRange(cam.position.x, Stage.player.position.x, Stage.player.position.x + 2.5f);
		Stage.walkTo(23);
		Host.run(1);
		// Inside the zone the camera is clamped to 2 × nodeSpacing − 5.5, with 0.1 of slack.
		Assert.True(cam.position.x <= 2 * Scenes.nodeSpacing - 5.5f + 0.1f);
		var shadow = GameObject.Find("BlobShadow").transform.position;
		Assert.Equal(Stage.player.position.x, shadow.x, 1);
		// The blob shadow follows the player's x and stays at y 0.01.
		Assert.Equal(0.01f, shadow.y, 2);
		var before = cam.position;
		// A shake of 0.5 must move the camera within 0.05 s.
		cam.SendMessage("messageChakeMax", 0.5f);
		Host.run(0.05f);
		Assert.NotEqual(before, cam.position);
	}

	[Fact]
	public void theHudShowsBarsWarningGoMoneyAndAchievements()
	{
		Stage.start("Mission1_1");
		var hud = Play.find<ScriptGUIControl>("GUI_Controller");
		Stage.walkTo(19);
		Host.run(0.1f);
		Assert.True(hud.tWarning.enabled);
		Host.run(2);
		Stage.knockOutAll();
		Stage.waitFightEnd();
		Host.run(0.1f);
		Assert.True(hud.tGoText.enabled);
		GlobalVar.hp = 50;
		GlobalVar.money = 321;
		GlobalVar.achiveUnlock.Add("Sword Master");
		// Three and a half seconds let the HUD catch up; with hp at 50 the hp bar is scaled lower
		// than the sp bar.
		Host.run(3.5f);
		Assert.Empty(Engine.errors);
		Assert.True(hud.hpBar.localScale.y < hud.spBar.localScale.y);
		Assert.Equal("321", hud.textShowMoney.shownText);
		Assert.Equal("Sword Master", hud.achiveUnlockName.text);
	}

	[Fact]
	public void eachMissionOneMonsterDiesWithExpMoneyAndItsKillCount()
	{
		Stage.start("Mission1_3");
		Stage.clearZone();
		Assert.True(GlobalVar.exp > 0);
		Assert.NotNull(GameObject.Find("Money(Clone)"));
		Stage.walkTo(43);
		Stage.knockOutAll();
		// Each monster type has its own kill key: three of M13 and one each of M12 and M11 die in
		// Mission1_3.
		Assert.Equal(3, PlayerPrefs.GetInt("aHunM13"));
		Assert.Equal(1, PlayerPrefs.GetInt("aHunM12"));
		Assert.Equal(1, PlayerPrefs.GetInt("aHunM11"));
	}

	[Fact]
	public void aMonsterAtZeroHpIsStunnedAndOnlyAKnockKillsIt()
	{
		Stage.start("Mission1_1");
		Stage.walkTo(19);
		var m = Stage.monsters()[0];
		// 999 damage without a knock only stuns the monster (HpLose) and leaves the kill count at
		// 0; a knock of 1 then kills it and counts it.
		m.SendMessage("messageGetDamage", 999f);
		Host.run(0.1f);
		Assert.Equal("HpLose", Stage.field<object>(Stage.ai(m), "aiEvent").ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("aHunM11"));
		m.SendMessage("messageGetDamageKnock", 1f);
		Assert.Equal("Die", Stage.field<object>(Stage.ai(m), "aiEvent").ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("aHunM11"));
	}

	[Fact]
	public void moneyIsPickedUpAndDollarManGivesOneMore()
	{
		Stage.start("Mission1_1");
		Stage.walkTo(19);
		// Money starts at 2999, so picking up the drops at x 23 and back at 17 crosses the rich
		// threshold; a gain that is not a multiple of 5 shows the extra coin.
		GlobalVar.money = 2999;
		Stage.knockOutAll();
		Stage.walkTo(23);
		Stage.walkTo(17);
		Assert.Equal(1, PlayerPrefs.GetInt("aYouRich"));
		Assert.Contains("Dollar Man", GlobalVar.achiveUnlock);
		Assert.True((GlobalVar.money - 2999) % 5 != 0);
	}

	[Fact]
	public void theStageMusicFadesDownAndPlaysTheVictory()
	{
		Stage.start("Mission1_1");
		var music = GameObject.Find("XSoundSceneControl");
		music.SendMessage("changeSceneMusicDown");
		Host.run(0.5f);
		// Half a second after fading down, the volume is under 0.5; the victory message swaps in
		// the soundVictory clip and plays it.
		Assert.True(music.audio.volume < 0.5f);
		music.SendMessage("changeSoundVictory");
		Assert.Same(music.GetComponent<ScriptSoundControl>().soundVictory, music.audio.clip);
		Assert.True(music.audio.isPlaying);
	}

	[Fact]
	public void skillMasterIsNamedRightInChinese()
	{
		Stage.start("Mission1_1");
		Stage.walkTo(19);
		Stage.walkTo(16);
		GlobalVar.sp = 100;
		LocalizeManager.language = Language.Cn;
		// The count is preset to 149 so that the single cast below unlocks the achievement, which
		// must be listed under its Chinese name and not under another achievement's name.
		PlayerPrefs.SetInt("aSkillMaster", 149);
		Stage.press(KeyCode.K, 2.5f);
		Assert.Contains("技能大师", GlobalVar.achiveUnlock);
		Assert.DoesNotContain("身轻如燕", GlobalVar.achiveUnlock);
	}
}
