/*
 * Drives the pause menu, the stat shop, the store, leaving for the main menu, the god-mode cheat
 * and the tutorial by clicking named objects through Host.click. startPaused enters a saved stage,
 * pauses it and runs one second so that the menu has appeared before the test reads it. The shop
 * tests depend on the starting money of 100 and a first tier that costs 50.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseMenuAndTutorialTests
{
	/// <summary>
	/// Fails the test with the object's name when Host.click hits nothing.
	/// </summary>
	static void click(string name, float hold = 0) { Assert.True(Host.click(name, hold), name); }
	static string text(string name) { return Play.find<UILabel>(name).text; }

	static ScriptGUIMainGame startPaused()
	{
		Stage.startSaved("Mission1_1");
		click("PauseHit");
		Host.run(1);
		return Play.find<ScriptGUIMainGame>("GUI_MainGame");
	}

	[Fact]
	public void pauseStopsTimeSavesAndShowsTheFiguresAndUnpauseResumes()
	{
		Stage.startSaved("Mission1_1");
		GlobalVar.money = 345;
		click("PauseHit");
		Assert.True(GlobalVar.isPause);
		Assert.Equal(0, Time.timeScale);
		// Pausing sets isPause, stops time and saves the money at once.
		Assert.Equal(345, PlayerPrefs.GetInt("money"));
		Host.run(1);
		var menu = Play.find<ScriptGUIMainGame>("GUI_MainGame");
		Assert.Equal("345", menu.textShowMoney.shownText);
		Assert.Equal("LV.0", menu.textShowLevel.shownText);
		Assert.Equal("Points  :  0", menu.textShowPoint.text);
		click("UnPause");
		Assert.False(GlobalVar.isPause);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void aTierIsBoughtWithMoneyThenActivatedWithPoints()
	{
		startPaused();
		Assert.True(GameObject.Find("atk1").GetComponent<ScriptIconButton>().iconBuy.enabled);
		click("atk1");
		// The first attack tier costs $50, so buying it from 100 leaves 50.
		Assert.Equal("(-$50)", text("TextShowDetail"));
		Assert.Equal("Attack level 2", text("DesAttack1"));
		click("BTBuy");
		Assert.Equal(50, GlobalVar.money);
		// The purchase moves statMode[0,1] from 4 to 2 and sets statMode[0,2] to 4.
		Assert.Equal(2, GlobalVar.statMode[0, 1]);
		Assert.Equal(4, GlobalVar.statMode[0, 2]);
		GlobalVar.statPoint = 1;
		click("ExitPopupIcon");
		click("atk1");
		click("BTActive");
		// Activation spends the one stat point, raises atkDamage to 12 and saves atkLevel 1.
		Assert.Equal(12, GlobalVar.atkDamage);
		Assert.Equal(0, GlobalVar.statPoint);
		Assert.Equal(1, PlayerPrefs.GetInt("atkLevel"));
		Assert.True(GameObject.Find("atk1").GetComponent<ScriptIconButton>().iconActive.enabled);
	}

	[Fact]
	public void buyingWithTooLittleMoneyChangesNothing()
	{
		startPaused();
		GlobalVar.money = 40;
		click("atk1");
		var popup = Play.find<ScriptPopupMenu>("Popup");
		// With 40 of the 50 needed, the cash button shows, Buy is hidden, and neither the money
		// nor the tier changes.
		Assert.True(popup.btCash.renderer.enabled);
		Assert.False(popup.btBuy.gameObject.active);
		Assert.Equal(40, GlobalVar.money);
		Assert.Equal(4, GlobalVar.statMode[0, 1]);
	}

	[Fact]
	public void theTopTiersGiveTheirAchievementsUnderTheirNames()
	{
		startPaused();
		foreach (var stat in new[] { "combo", "agi" })
		{
			int row = stat == "combo" ? 2 : 3;
			// Marks the top tier of row 2 (combo) or row 3 (agi) as bought, skipping the purchase,
			// and gives 16 points to activate it.
			GlobalVar.statMode[row, 4] = 2;
			GlobalVar.statPoint = 16;
			click("atk0");
			click("ExitPopupIcon");
			click(stat + "4");
			click("BTActive");
		}
		Assert.Equal(8, GlobalVar.maxCombo);
		Assert.Equal(4, GlobalVar.agility);
		// Both achievements unlock in the order their tiers were activated.
		Assert.Equal(new[] { "BladeDancer", "WindRunner" }, GlobalVar.achiveUnlock);
		Assert.Equal(1, PlayerPrefs.GetInt("aBladeDancer"));
	}

	[Fact]
	public void theStoreAnswersUnpaidAndItsTableCloses()
	{
		var menu = startPaused();
		click("BTCash1");
		// An unapproved purchase reports failure; closing the table disables the ExitCash
		// collider.
		Assert.Equal("purchase failed", menu.textProductDescribe.shownText);
		Assert.True(GameObject.Find("ExitCash").collider.enabled);
		click("ExitCash");
		Assert.False(GameObject.Find("ExitCash").collider.enabled);
		InAppStore.approveNextPurchase();
		Host.run(1);
		click("BTCash1");
		Assert.Equal("purchase successful", menu.textProductDescribe.shownText);
	}

	[Fact]
	public void leavingForTheMainMenuSavesTheContinueAndNoStays()
	{
		startPaused();
		click("MainMenuIcon");
		// No closes the confirmation, and Yes saves the continue key and mission name, then loads
		// MainMenu within 1.2 s.
		click("btShowNo");
		Assert.Null(GameObject.Find("btShowYes"));
		click("MainMenuIcon");
		click("btShowYes");
		Assert.Empty(Engine.errors);
		Assert.Equal(1, PlayerPrefs.GetInt("continue"));
		Assert.Equal("Mission1_1", PlayerPrefs.GetString("continueMission"));
		Host.run(1.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void holdingUnpauseTwentySecondsTogglesGodMode()
	{
		startPaused();
		Assert.False(GlobalVar.isCheatGodmode);
		// The hold must pass twenty seconds.
		click("UnPause", 21);
		Assert.True(GlobalVar.isCheatGodmode);
	}

	[Fact]
	public void theTutorialTeachesTheShopAndUnlocksMissionOne()
	{
		Stage.startSaved("MissionTutorial");
		var hints = Play.find<ScriptTutorialIconControl>("TutorIconControl");
		Stage.walkTo(19);
		GlobalVar.sp = 10;
		strike();
		// Striking the dummies refills sp from 10 to 100.
		Assert.Equal(100, GlobalVar.sp);
		Stage.waitFightEnd();
		Stage.walkTo(43);
		// Up to ten charged skills, each aimed at the nearest monster, until level 1 is reached or
		// no monster is left.
		for (int i = 0; i < 10 && Stage.monsters().Length > 0 && GlobalVar.level == 0; i++)
		{
			face();
			GlobalVar.sp = 100;
			Stage.press(KeyCode.K, 2.5f);
			Host.run(2);
		}
		Assert.Equal(1, GlobalVar.level);
		// stateTu advances 1 → 2 → 4 as the level-up arrow, the stat choice, Buy, Active and the
		// close-menu hint appear in turn.
		Assert.Equal(1, ScriptTutorialIconControl.stateTu);
		Assert.True(hints.iconArrowLvUp.renderer.enabled);
		click("PauseHit");
		Host.run(1);
		Assert.True(hints.iconSelectStat.renderer.enabled);
		click("atk1");
		Assert.True(hints.iconBuy.renderer.enabled);
		click("BTBuy");
		Assert.Equal(2, ScriptTutorialIconControl.stateTu);
		Assert.True(hints.iconActive.renderer.enabled);
		click("BTActive");
		Assert.Equal(4, ScriptTutorialIconControl.stateTu);
		Assert.True(hints.iconCloseMenu.renderer.enabled);
		click("UnPause");
		Stage.walkTo(67);
		strike();
		Stage.waitFightEnd();
		Host.run(3.5f);
		// Clearing the last zone returns to MainMenu after 3.5 s, with mission one unlocked and
		// its map entry named.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("missionUnlock"));
		Host.run(0.2f);
		click("btPlay");
		Host.run(3);
		click("btMapM1");
		Assert.Equal("Mission 1 Forest", text("TextShowMissionDetail"));
	}

	static void face()
	{
		var m = Stage.monsters().OrderBy(g => Mathf.Abs(g.transform.position.x - Stage.player.position.x)).First();
		// Taps toward the nearest monster for 0.05 s so that the next blow faces it.
		Stage.press(m.transform.position.x > Stage.player.position.x ? KeyCode.D : KeyCode.A, 0.05f);
	}

	// sword blows at the nearest dummy until it is dying
	static void strike()
	{
		// At most 40 blows, each followed by 0.7 s for the combo step.
		for (int i = 0; i < 40 && Stage.monsters().Any(m => Stage.field<object>(Stage.ai(m), "aiEvent").ToString() != "Die"); i++)
		{
			face();
			Stage.press(KeyCode.K);
			Host.run(0.7f);
		}
	}
}
