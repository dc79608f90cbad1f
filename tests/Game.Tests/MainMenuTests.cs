/*
 * Tests the main menu reached from the title scene. The tests cover the mission map and its
 * unlocks, the continue panel, the achievements pages and the credits. They also cover the sound
 * button's counter, the language switch and the quit popup. One test starts the host as a separate
 * process to check that the saved language is read at startup.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	/// <summary>
	/// The object name is the assertion message, so a failed click names the missing object.
	/// </summary>
	static void click(string name) { Assert.True(Host.click(name), name); }
	static string text(string name) { return Play.find<UILabel>(name).text; }

	/// <summary>
	/// The title scene moves on to the main menu within 0.2 s.
	/// </summary>
	static void startMenu()
	{
		Play.start("Title");
		Host.run(0.2f);
	}

	[Fact]
	public void playOpensTheMapWhoseButtonsFollowTheUnlockAndGoLoadsTheMission()
	{
		startMenu();
		// With missionUnlock 2, mission 2 is open and mission 3 is locked.
		PlayerPrefs.SetInt("missionUnlock", 2);
		click("btPlay");
		Host.run(3);
		Assert.Equal("Select Mission Map", text("TextShowMissionDetail"));
		click("btMapM3");
		Host.run(0.1f);
		// A locked mission shows no GO text.
		Assert.Equal("", text("TextBtGO"));
		click("btMapM2");
		Host.run(0.1f);
		Assert.Equal("Mission 2 Snow Valley", text("TextShowMissionDetail"));
		click("TextBtGO");
		Host.run(0.5f);
		Assert.NotNull(GameObject.Find(iTween.cameraFadeName));
		// The fade has begun: ScriptSoundControl lerps the volume toward 0 each frame once
		// fadeOutSound is called.
		Assert.True(GameObject.Find("SoundControl").audio.volume < 1);
		Host.run(0.6f);
		// Mission 2 is entered through its cut scene.
		Assert.Equal("CutSceneMission2", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void mapBackReturnsToTheMainMenu()
	{
		startMenu();
		click("btPlay");
		Host.run(3);
		click("btMapBack");
		Host.run(3);
		Assert.False(GameObject.Find("btMapTu").collider.enabled);
		Assert.True(GameObject.Find("btPlay").collider.enabled);
		Assert.True(Vector3.Distance(GameObject.Find("camPointMain").transform.position, GameObject.Find("Main Camera").transform.position) < 0.1f);
	}

	[Fact]
	public void continueYesLoadsTheSavedMissionAndNoHidesThePanel()
	{
		// The No answer is tried first, on its own fresh menu, and then Yes. Only Yes leads to the
		// load that is checked after the loop.
		foreach (var answer in new[] { "btContinueNo", "btContinueYes" })
		{
			startMenu();
			PlayerPrefs.SetInt("continue", 1);
			PlayerPrefs.SetString("continueMission", "Mission1_2");
			click("btPlay");
			Host.run(3);
			Assert.Equal("Continue the last mission?", text("TextContinue"));
			click(answer);
			if (answer == "btContinueNo") Assert.Null(GameObject.Find("btContinueYes"));
		}
		Host.run(1.1f);
		Assert.Equal("Mission1_2", Application.loadedLevelName);
		// Accepting the continue clears the saved continue flag.
		Assert.Equal(0, PlayerPrefs.GetInt("continue"));
	}

	[Fact]
	public void achievementsShowEachMedalLitByItsSaveAndTurnPages()
	{
		startMenu();
		PlayerPrefs.SetInt("aComboRookie", 1);
		click("btAchive");
		Host.run(2);
		click("btModeMedel");
		var achive = Play.find<ScriptAchivement>("Achivement");
		Assert.Equal("Combo Rookie", text("TxtAchivementName"));
		// The earned medal has the gold shade and the unearned next one has the black shade.
		Assert.Same(achive.goldShade, achive.medel[0].renderer.material.GetTexture("_ToonShade"));
		click("btIndexNext");
		Assert.Equal("Combo Genius", text("TxtAchivementName"));
		Assert.Same(achive.blackShade, achive.medel[1].renderer.material.GetTexture("_ToonShade"));
		click("btModeMonster");
		Assert.Equal("Forest Guard Master", text("TxtAchivementName"));
		// On the first page the back index button is disabled.
		Assert.False(GameObject.Find("btIndexBack").collider.enabled);
		click("btBack");
		Assert.False(achive.camAchive.enabled);
		Assert.Null(GameObject.Find("TxtAchivementName"));
	}

	[Fact]
	public void creditsScrollAndBackStopsThem()
	{
		startMenu();
		var credits = GameObject.Find("Credits").transform;
		click("btCredits");
		Host.run(3);
		Assert.True(credits.position.y > 0);
		click("btBackCredits");
		// Back puts the credits at once at their start height of -2.
		Assert.Equal(-2, credits.position.y);
	}

	[Fact]
	public void soundTogglesAndTheThirtyFirstPressSetsAContinueStage()
	{
		startMenu();
		click("btSound");
		// The first press mutes the sound and shows the mark.
		Assert.Equal(0, GlobalVar.soundVolume);
		Assert.True(GameObject.Find("SoundMark").renderer.enabled);
		// Presses 2 to 31 make 31 in all; the 31st sets a continue at Mission1_1, and press 32
		// moves it to Mission1_2.
		for (int i = 2; i <= 31; i++) click("btSound");
		Assert.Equal(1, PlayerPrefs.GetInt("continue"));
		Assert.Equal("Mission1_1", PlayerPrefs.GetString("continueMission"));
		click("btSound");
		Assert.Equal("Mission1_2", PlayerPrefs.GetString("continueMission"));
	}

	[Fact]
	public void languageSwitchesTheTextsAndIsKeptForTheNextStart()
	{
		startMenu();
		Assert.Equal("Play", text("TextPlay"));
		click("btLanguage");
		Assert.Equal(Language.Cn, LocalizeManager.language);
		Assert.Equal("开始", text("TextPlay"));
		// The choice is saved as 1, the value of Cn.
		Assert.Equal(1, PlayerPrefs.GetInt("Language"));
		click("btLanguage");
		Assert.Equal("Play", text("TextPlay"));
	}

	[Fact]
	public void theNextStartKeepsTheSavedLanguage()
	{
		string prefs = System.IO.Path.GetTempFileName();
		// The preferences file holds one tab-separated key and value per line; here Language is 1,
		// which is Cn.
		System.IO.File.WriteAllText(prefs, "Language\t1\n");
		var start = new System.Diagnostics.ProcessStartInfo("dotnet", typeof(Host).Assembly.Location + " MainMenu") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["GAME_PREFS"] = prefs;
		using (var host = System.Diagnostics.Process.Start(start))
		{
			host.StandardInput.WriteLine("run 0.5");
			host.StandardInput.WriteLine("show");
			// Closing stdin makes Console.ReadLine return null, which ends Program.Main's loop so
			// the process exits.
			host.StandardInput.Close();
			string shown = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			Assert.Contains("language Cn", shown);
			Assert.Contains("text TextPlay: 开始", shown);
		}
	}

	[Fact]
	public void escapeAsksBeforeQuitting()
	{
		startMenu();
		// Escape is held for 0.1 s, then released.
		Host.key(KeyCode.Escape, true);
		Host.run(0.1f);
		Host.key(KeyCode.Escape, false);
		Assert.NotNull(GameObject.Find("TextAskNo"));
		click("TextAskNo");
		Assert.Null(GameObject.Find("TextAskNo"));
		Assert.False(Application.quitRequested);
		Host.key(KeyCode.Escape, true);
		Host.run(0.1f);
		click("TextAskYes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void theSoldierChangesBetweenItsIdleAnimations()
	{
		startMenu();
		var soldier = GameObject.Find("Soldier").animation;
		bool relax1 = false, relax2 = false;
		// 300 steps of 0.1 s give the soldier 30 s to play both idle animations.
		for (int i = 0; i < 300; i++)
		{
			Host.run(0.1f);
			relax1 |= soldier.IsPlaying("Relax1");
			relax2 |= soldier.IsPlaying("Relax2");
		}
		Assert.True(relax1 && relax2);
	}
}
