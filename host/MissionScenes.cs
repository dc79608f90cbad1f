// The mission stages, built in code: a straight side-scrolling path on the x axis, ground with a pit, checkpoints,
// fight zones with their monsters, the player, the camera, the HUD and the pause menu on their own cameras.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	// one stage: its monsters per fight zone (prefab builders), its next scene
	class Stage
	{
		/// <summary>
		/// This is left null for the boss stages (x_4), which set no next scene.
		/// </summary>
		public string next;
		/// <summary>
		/// On a win this is written to the missionUnlock pref, but only if it is higher than the
		/// saved value. It is 0 for every stage except the tutorial.
		/// </summary>
		public int unlock;
		/// <summary>
		/// This is the tag given to the player's sword hitbox in buildPlayer.
		/// </summary>
		public string swordTag = "BoundPlayerAtkOut";
		/// <summary>
		/// There is one array per fight zone. Each entry builds one monster, and its place in the
		/// array sets where that monster stands.
		/// </summary>
		public Func<GameObject>[][] zones;
	}

	/// <summary>
	/// Stages x_1 to x_3 each chain to the next one, while each x_4 is a single zone holding one
	/// boss.
	/// </summary>
	static readonly Dictionary<string, Stage> stages = new Dictionary<string, Stage>
	{
		// the tutorial's training dummy takes the sword (BoundPlayerAtk), its skill dummy the skills; a last dummy after the shop hints
		{ "MissionTutorial", new Stage { next = "MainMenu", unlock = 1, swordTag = "BoundPlayerAtk", zones = new[] { new[] { aiT01 }, new[] { aiT02 }, new[] { aiT01 } } } },
		{ "Mission1_1", new Stage { next = "Mission1_2", zones = new[] { new[] { ai1_1, ai1_1 }, new[] { ai1_1, ai1_2 } } } },
		{ "Mission1_2", new Stage { next = "Mission1_3", zones = new[] { new[] { ai1_2, ai1_1 }, new[] { ai1_2, ai1_3 } } } },
		{ "Mission1_3", new Stage { next = "Mission1_4", zones = new[] { new[] { ai1_3, ai1_1 }, new[] { ai1_3, ai1_2, ai1_3 } } } },
		{ "Mission1_4", new Stage { zones = new[] { new[] { boss1 } } } },
		{ "Mission2_1", new Stage { next = "Mission2_2", zones = new[] { new[] { ai2_1, ai2_1 }, new[] { ai2_1, ai2_2 } } } },
		{ "Mission2_2", new Stage { next = "Mission2_3", zones = new[] { new[] { ai2_2, ai2_1 }, new[] { ai2_2, ai2_3 } } } },
		{ "Mission2_3", new Stage { next = "Mission2_4", zones = new[] { new[] { ai2_3, ai2_1 }, new[] { ai2_3, ai2_2, ai2_3 } } } },
		{ "Mission2_4", new Stage { zones = new[] { new[] { boss2 } } } },
		{ "Mission3_1", new Stage { next = "Mission3_2", zones = new[] { new[] { ai3_1, ai3_1 }, new[] { ai3_1, ai3_2 } } } },
		{ "Mission3_2", new Stage { next = "Mission3_3", zones = new[] { new[] { ai3_2, ai3_1 }, new[] { ai3_2, ai3_3 } } } },
		{ "Mission3_3", new Stage { next = "Mission3_4", zones = new[] { new[] { ai3_3, ai3_1 }, new[] { ai3_3, ai3_2, ai3_3 } } } },
		{ "Mission3_4", new Stage { zones = new[] { new[] { boss3 } } } },
	};

	// the path's nodes are 12 apart on x; fight zones lie between nodes 1-2, 3-4 (and 5-6); the pit is at x 32-36
	public const float nodeSpacing = 12;
	/// <summary>
	/// The path gets two nodes per zone plus two. Mission1_1 has 2 zones, so it gets 6 nodes at x 0
	/// to 60 and its zones use path indices 1 and 3. Mission1_4 gets 4 nodes with its zone at index
	/// 1.
	/// </summary>
	static void mission(string name)
	{
		var stage = stages[name];
		// The scene is built by stageBase before the controller is added, so the Player- and
		// MainCamera-tagged objects it looks up already exist.
		var init = stageBase(name, 2 * stage.zones.Length + 2, stage.swordTag).AddComponent<ScriptMissionInit>();
		if (name == "MissionTutorial") tutorialHints();
		// The trap stands at x 8, between the first node (x 0) and the second (x 12), ahead of the
		// player's start at x 2.
		var trap = shape("Trap", null, 8, 0.5f, 0);
		trap.tag = "Trap";
		// The trap's trigger box is 1 by 1 by 2.
		trigger(trap, 1, 1, 2);
		trap.AddComponent<ScriptTrapCollision>();
		init.pathName = "Path" + name;
		init.nextSceneName = stage.next;
		init.missionUnlockOnWin = stage.unlock;
		// The two checkpoints sit at x 4 and x 29, and the second one lies just before the pit.
		init.checkPoint = new[] { checkPoint(0, 4), checkPoint(1, 29) };
		// Zone i starts at node 2i+1, so zones 0, 1 and 2 give path indices 1, 3 and 5.
		init.fightZonePathIndex = stage.zones.Select((z, i) => 2 * i + 1).ToArray();
		init.fightZoneMonsterCount = stage.zones.Select(z => z.Length).ToArray();
		// All monsters are flattened into one array in zone order, which matches how
		// ScriptMissionInit advances fightZoneMonsterFirst by each zone's count.
		init.fightZoneMonster = stage.zones.SelectMany((monsters, z) => monsters.Select((make, i) =>
		{
			var m = make();
			// Each monster stands just before the zone's far node, and further monsters step back
			// 1.5 apiece. In zone 0 (index 1) the far node is at 24, so monsters stand at 23 and
			// 21.5. Zone 1 (index 3) gives 47 and 45.5.
			m.transform.position = new Vector3((init.fightZonePathIndex[z] + 1) * nodeSpacing - 1 - 1.5f * i, 0.1f, 0);
			// Monsters stay inactive until their zone starts.
			m.SetActive(false);
			return m;
		})).ToArray();
	}

	// what every stage has: its path, the ground with the pit, the player, the camera, the HUD, the pause menu,
	// the music and the ads; it returns "0INIT" for the stage's controller
	static GameObject stageBase(string name, int nodes, string swordTag)
	{
		var path = obj("Path").AddComponent<iTweenPath>();
		// This name must equal the controller's pathName, which it passes to iTweenPath.GetPath
		// and to the player and camera.
		path.pathName = "Path" + name;
		path.nodes = Enumerable.Range(0, nodes).Select(i => new Vector3(i * nodeSpacing, 0, 0)).ToList();

		// Two ground pieces leave a gap from x 32 to x 36. With 6 nodes the last node is at x 60,
		// so the second piece runs from 36 to 66.
		ground(-6, 32);
		ground(36, (nodes - 1) * nodeSpacing + 6);
		// A trigger 4 wide, centred at x 34 below the ground top, fills the gap.
		var pit = obj("CheckDownFall", null, 34, -2, 0).AddComponent<Collider>();
		pit.isTrigger = true;
		pit.size = new Vector3(4, 3.4f, 10);

		// The player starts at x 2, behind the first checkpoint at x 4.
		buildPlayer(2, swordTag);
		buildCamera();
		buildHud();
		buildPauseMenu();
		var music = obj("XSoundSceneControl");
		music.AddComponent<AudioSource>();
		music.AddComponent<ScriptSoundControl>();
		obj("Ads").AddComponent<LunarAdmob>();
		// 0INIT is created last, after the player, camera and HUD it refers to. The caller adds
		// the controller to it.
		return obj("0INIT");
	}

	// the endless arena: one fight zone (nodes 1-2) where its controller brings waves of the nine mission monsters
	static void arena()
	{
		// Four nodes lie at x 0, 12, 24 and 36. The second ground piece therefore runs from 36 to
		// 42.
		var init = stageBase("MissionArena", 4, "BoundPlayerAtkOut").AddComponent<ScriptArenaInit>();
		init.pathName = "PathMissionArena";
		// Each of the nine builders runs once here, and the result is turned into a prefab through
		// autofill and Engine.makePrefab.
		init.monster = new Func<GameObject>[] { ai1_1, ai1_2, ai1_3, ai2_1, ai2_2, ai2_3, ai3_1, ai3_2, ai3_3 }.Select(make => prefab(make())).ToArray();
		init.checkPoint = checkPoint(0, 4);
		// This lookup depends on stageBase having already run buildHud.
		var hud = GameObject.Find("CameraGUI").transform;
		init.showKillCount = obj("ShowKillCount", hud, 0, 3003, 0).AddComponent<tk2dTextMesh>();
		var result = obj("Interface_Result", hud, 0, 3000, 0).AddComponent<ScriptInterfaceResult>();
		// The panel is assigned here, and ScriptInterfaceResult hides it in Start.
		result.panel = shape("ResultPanel", result.transform, 0, 3000, -1);
		init.txtYouScore = obj("TxtYouScore", result.panel.transform, -1, 3000, -1.5f).AddComponent<tk2dTextMesh>();
		init.txtHighScore = obj("TxtHighScore", result.panel.transform, 1, 3000, -1.5f).AddComponent<tk2dTextMesh>();
	}

	// a cut scene: letterbox bars, the dialogue told a letter at a time on the cut-scene camera, and Skip
	static readonly Dictionary<string, string[]> cutSceneLines = new Dictionary<string, string[]>
	{
		{ "CutSceneMission1", new[] { "Forest Guard", "Monsters have come out of the forest.", "Then I will drive them back.", "Beware the golem that rules the woods." } },
		{ "CutSceneMission2", new[] { "Snow Witch", "The valley is frozen and its people have fled.", "I will cross the snow.", "The frost giant waits at its end." } },
		{ "CutSceneMission3", new[] { "Grave Keeper", "The dead are walking in the graveyard.", "They will rest again.", "Their master calls them from beyond." } },
	};
	static void cutScene(string name)
	{
		obj("0INIT");
		obj("Ads").AddComponent<LunarAdmob>();
		camera("Main Camera", 0, 1, -10).tag = "MainCamera";
		obj("SoundBGM_CutScene").AddComponent<AudioSource>();
		var lines = cutSceneLines[name];
		var dialog = obj("All Dialogue Cut Scene").AddComponent<ScriptCutSceneDialog>();
		// The next mission is taken from the name's last character, so "CutSceneMission2" leads to
		// "Mission2_1". This works for single-digit missions only.
		dialog.nextSceneName = "Mission" + name[name.Length - 1] + "_1";
		// The first entry of each table is the speaker's name, and the rest are the lines that are
		// told.
		dialog.saidName = lines[0];
		dialog.dialogAll = lines.Skip(1).ToArray();
		// Lines alternate between top and bottom, starting at the top. CutSceneMission1's three
		// lines go top, bottom, top.
		dialog.isShowOnTop = dialog.dialogAll.Select((l, i) => i % 2 == 0).ToArray();
		// The cut-scene camera sits at y 500, away from the main camera at y 1.
		var cam = camera("CameraCutScene", 0, 500, -10);
		cam.gameObject.AddComponent<AudioSource>();
		var cut = cam.gameObject.AddComponent<ScriptBlackCut>();
		var t = cam.transform;
		// the letterbox bars take the clicks on the screen
		cut.blackCut = new[] { box("BlackCutTop", t, 0, 503, 0, 2).transform, box("BlackCutUnder", t, 0, 497, 0, 2).transform };
		cut.skip = box("Skip", t, 4, 497.5f, -1, 0.6f).transform;
		cut.txtTopName = label("TxtTopName", t, -3, 502.5f, -1);
		cut.txtTop = label("TxtTop", t, 0, 502, -1);
		cut.txtUnderName = label("TxtUnderName", t, 3, 497.5f, -1);
		cut.txtUnder = label("TxtUnder", t, 0, 498, -1);
		// Two blank textures fill the texture array.
		cut.overScreenTexture = many<Texture>(2, i => new Texture2D());
	}

	// the stage picker, a debug scene of OnGUI buttons
	static void stagePicker()
	{
		camera("Main Camera", 0, 0, -10).tag = "MainCamera";
		obj("StagePicker").AddComponent<ScriptGUITest>();
	}

	// the tutorial's hints on the HUD camera and in the pause menu
	static void tutorialHints()
	{
		var hints = obj("TutorIconControl").AddComponent<ScriptTutorialIconControl>();
		// The level-up hint sits in the HUD camera's range (y 3000 and up), and the stat hint sits
		// in the pause camera's range (y 2000).
		hints.txtLvUp = label("TextLvUp", hints.transform, 0, 3001, 0, "Level up! Pause to add a stat point");
		hints.txtSelectStat = label("TextSelectStat", hints.transform, 0, 2001, -2, "Select a stat");
		foreach (var n in new[] { "IconAtkX", "TextAtkX", "TextAtkX2" }) shape(n, null, 4, 2, 0);
	}

	// the end of a mission: the full-screen ad shows
	static void endMission(int mission)
	{
		obj("Ads").AddComponent<LunarAdmob>();
		camera("Main Camera", 0, 0, -10).tag = "MainCamera";
		// The mission number is handed to ScriptEndMission.
		obj("EndMission").AddComponent<ScriptEndMission>().mission = mission;
	}

	// solid ground from x0 to x1 with its top at y 0, and a Terrain trigger a little above it that tells the player it stands
	static void ground(float x0, float x1)
	{
		// The box is 1 high and centred at y -0.5, so its top is at 0. The touch trigger is 1.1
		// high and centred at -0.45, so its top reaches 0.1, the height at which bodies are
		// placed.
		var g = obj("Ground", null, (x0 + x1) / 2, -0.5f, 0);
		g.tag = "Terrain";
		g.AddComponent<Collider>().size = new Vector3(x1 - x0, 1, 10);
		var touch = obj("GroundTouch", g.transform, (x0 + x1) / 2, -0.45f, 0);
		touch.tag = "Terrain";
		var c = touch.AddComponent<Collider>();
		c.isTrigger = true;
		c.size = new Vector3(x1 - x0, 1.1f, 10);
	}

	static Transform checkPoint(int index, float x)
	{
		// The checkpoint stands at y 1 inside a 2 by 2 by 4 trigger. ScriptMissionInit respawns
		// the player 2.5 above the active checkpoint's position.
		var cp = obj("CheckPoint" + index, null, x, 1, 0);
		var c = cp.AddComponent<Collider>();
		c.isTrigger = true;
		c.size = new Vector3(2, 2, 4);
		cp.AddComponent<ScriptCheckPoint>().checkPointIndex = index;
		return cp.transform;
	}

	/// <summary>
	/// The trigger's centre can be offset only on y.
	/// </summary>
	static Collider trigger(GameObject g, float sx, float sy, float sz, float cy = 0)
	{
		var c = g.AddComponent<Collider>();
		c.isTrigger = true;
		c.size = new Vector3(sx, sy, sz);
		c.center = new Vector3(0, cy, 0);
		return c;
	}

	// a character's body: tag, rigidbody, a solid box 0.8 x 2 standing on its feet, animation, a model renderer
	static GameObject body(string name, string tag, Transform parent, float x)
	{
		// Bodies are placed at y 0.1, and the 2-high box centred 1 up covers them from foot to
		// head.
		var g = obj(name, parent, x, 0.1f, 0);
		g.tag = tag;
		g.AddComponent<Rigidbody>();
		var c = g.AddComponent<Collider>();
		c.size = new Vector3(0.8f, 2, 0.8f);
		c.center = new Vector3(0, 1, 0);
		g.AddComponent<Animation>();
		g.AddComponent<AudioSource>();
		// The model is the body's first child, and both buildPlayer and monster reach its renderer
		// through GetChild(0).
		shape("Model", g.transform, x, 1, 0);
		return g;
	}

	static GameObject prefab(GameObject g)
	{
		// Null public fields are filled before Engine.makePrefab receives the object.
		autofill(g);
		return Engine.makePrefab(g);
	}

	static GameObject textShowDamagePrefab()
	{
		var t = obj("TextShowDamage");
		t.tag = "TextShowDamage";
		t.AddComponent<tk2dTextMesh>();
		t.AddComponent<ScriptTextShowDamage>();
		return prefab(t);
	}

	static GameObject moneyPrefab()
	{
		var m = obj("Money");
		trigger(m, 0.6f, 0.6f, 2);
		m.AddComponent<Renderer>();
		m.AddComponent<ScriptMoney>();
		return prefab(m);
	}

	// the player: a parent facing along the path, the Player with its hitboxes, the hurtbox and the blob shadow
	static GameObject buildPlayer(float x, string swordTag)
	{
		var root = obj("PlayerRoot");
		// A 90° turn about y points local forward along +x. The child Player's forward.x is
		// therefore positive, which show reports as "right".
		root.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
		var p = body("Player", "Player", root.transform, x);
		// the skill clips last as long as the player's hit windows in them
		p.animation["Skill2Atk"].length = 2.7f;
		p.animation["Skill3Atk"].length = 1.5f;
		var pc = p.AddComponent<ScriptPlayerControl>();
		// Child 0 is the Model shape made by body.
		pc.charRenderer = p.transform.GetChild(0).renderer;
		pc.textShowDamage = textShowDamagePrefab();
		var lvUp = obj("EffectLvUp");
		lvUp.AddComponent<Renderer>();
		lvUp.AddComponent<ScriptEffectLvUp>();
		pc.effectLvUp = prefab(lvUp);

		var wave = obj("Skill1Wave");
		// With gravity off, the wave keeps a level course.
		wave.AddComponent<Rigidbody>().useGravity = false;
		wave.AddComponent<ScriptBoundSkill1Atk>();
		var waveBound = obj("BoundSkill1", wave.transform);
		waveBound.tag = "BoundPlayerAtkOut";
		trigger(waveBound, 1.5f, 2, 1.5f);
		waveBound.AddComponent<ScriptBoundSkillDamage>().skillIndex = 1;
		pc.boundAtkSkill1 = prefab(wave);
		// The wave spawns 1 unit ahead of the player in x, at body height.
		pc.boundAtkSkill1PointSpawn = obj("Skill1PointSpawn", p.transform, x + 1, 1, 0).transform;
		pc.boundAtkSkill2 = skillBound("BoundSkill2", p.transform, x, 2);
		pc.boundAtkSkill3 = skillBound("BoundSkill3", p.transform, x, 3);
		pc.effectAtk = many(16, i => shape("EffectAtk" + i, p.transform, x).transform);

		// The sword's trigger sits 0.9 ahead of the player. Its tag comes from the stage, and the
		// tutorial uses BoundPlayerAtk.
		var sword = obj("BoundAtkSword", p.transform, x + 0.9f, 1, 0);
		sword.tag = swordTag;
		trigger(sword, 1.2f, 2, 1.6f);
		sword.AddComponent<ScriptBoundSword>();

		// The hurtbox is not parented to the player. ScriptBoundCharacter is given the player's
		// transform instead.
		var hurt = obj("BoundPlayer", null, x, 1, 0);
		trigger(hurt, 0.8f, 2, 0.8f);
		hurt.AddComponent<ScriptBoundCharacter>().player = p.transform;
		shape("BlobShadow", null, x).AddComponent<ScriptBlobShadow>();
		return p;
	}

	static Transform skillBound(string name, Transform player, float x, int skillIndex)
	{
		// Skill 2 and skill 3 hitboxes are 4 wide and tagged the same as the skill 1 wave's bound.
		var b = obj(name, player, x, 1, 0);
		b.tag = "BoundPlayerAtkOut";
		trigger(b, 4, 2, 2);
		b.AddComponent<ScriptBoundSkillDamage>().skillIndex = skillIndex;
		return b.transform;
	}

	static void buildCamera()
	{
		// The camera starts at the player's x of 2, raised to y 2.5 and pulled back to z -7.
		var cam = camera("Main Camera", 2, 2.5f, -7);
		cam.tag = "MainCamera";
		cam.gameObject.AddComponent<ScriptCameraControl>();
		obj("ParticleScene");
	}

	// the HUD and the touch controls on the GUI camera, far above the stage
	static void buildHud()
	{
		var gui = camera("CameraGUI", 0, 3000, -10).transform;
		var hud = obj("GUI_Controller", gui, 0, 3000, 0).AddComponent<ScriptGUIControl>();
		// The three icons sit at x -4, 0 and 4.
		hud.iconTransform = many(3, i => shape("Icon" + i, gui, -4 + 4 * i, 3003, 0).transform);
		var achive = obj("AchiveUnlock", gui, 0, 3002, 0);
		hud.achiveTransform = new[] { achive.transform };
		hud.achiveUnlockName = label("AchiveUnlockName", achive.transform, 0, 3002, 0);
		hud.showCombo = shape("ShowCombo", gui, 4, 3001, 0).transform;
		hud.showCombo.gameObject.AddComponent<tk2dTextMesh>();
		hud.textShowMoney = obj("TextShowMoney", gui, 4, 3003, 0).AddComponent<tk2dTextMesh>();
		var bossHp = obj("HP_boss", gui, 0, 3003.5f, 0);
		shape("Boss HP_Bar", bossHp.transform, 0, 3003.5f, 0);
		string[] controllers = { "MoveController", "AtkController", "DashController", "JumpController" };
		// The four control boxes sit at x -4, -2, 0 and 2, below the HUD's centre.
		for (int i = 0; i < controllers.Length; i++) box(controllers[i], gui, -4 + 2 * i, 2997, 0);
		foreach (var n in new[] { "moGuiMoveLeft", "moGuiMoveRight", "moGuiAtk", "moGuiJump", "moGuiDash" }) shape(n, gui, 0, 2997, 1);
	}

	// the pause menu with its stat shop and the store, on its own camera
	static void buildPauseMenu()
	{
		var cam = camera("CameraGUIMain", 0, 2000, -10);
		var t = cam.transform;
		var menu = obj("GUI_MainGame", t, 0, 2000, 0);
		var main = menu.AddComponent<ScriptGUIMainGame>();
		menu.AddComponent<InAppStore>();
		main.CamGUIMain = cam;
		main.overScreenTexture = many<Texture>(2, i => new Texture2D());
		main.bg = box("PauseBG", t, 0, 2000, 5, 9).transform;
		main.popup = obj("Popup", t, 0, 2000, -1).transform;
		main.textShowLevel = obj("TextShowLevel", t, -3, 2002, 0).AddComponent<tk2dTextMesh>();
		main.textShowExp = obj("TextShowExp", t, -1, 2002, 0).AddComponent<tk2dTextMesh>();
		main.textShowMoney = obj("TextShowMoneyPause", t, 1, 2002, 0).AddComponent<tk2dTextMesh>();
		main.textShowPoint = label("TextShowPoint", t, 3, 2002, 0);
		main.textProductDescribe = obj("TextProductDescribe", t, 0, 1999, -2).AddComponent<tk2dTextMesh>();
		main.warningInternet = obj("WarningInternet", t, 0, 1998, -2).AddComponent<tk2dTextMesh>();
		// The two store buttons sit at y 1998 and 1999.
		main.btCash = many(2, i => box("btCashStore" + i, t, 4, 1998 + i, 1, 0.5f).transform);
		// BTCash1 buys money from the menu, BTCash2 from a shop popup that lacks it; the store's table has ExitCash
		box("BTCash1", t, 4, 2000.5f, 0, 0.5f);
		main.showCashAll = new[] { shape("CashPanel", t, 0, 2000, -2.5f).transform, box("ExitCash", t, 2.5f, 2001.5f, -3, 0.5f).transform };
		box("UnPause", t, 4, 2002.5f, 0, 0.5f);
		box("MainMenuIcon", t, 4, 2001.5f, 0, 0.5f);
		main.showConfirmMainmenu = new[] { box("ConfirmPanel", t, 0, 2000, -3.5f, 3).transform, label("TextConfirmMainmenu", t, 0, 2001, -4).transform, box("btShowYes", t, -1, 1999.5f, -4).transform, box("btShowNo", t, 1, 1999.5f, -4).transform };
		var popup = main.popup.gameObject.AddComponent<ScriptPopupMenu>();
		popup.btActive = box("BTActive", main.popup, -1, 2000, -1).transform;
		popup.btBuy = box("BTBuy", main.popup, 1, 2000, -1).transform;
		popup.btCash = box("BTCash2", main.popup, 0, 1999, -1).transform;
		popup.textShowDetail = label("TextShowDetail", main.popup, 0, 2001, -1);
		box("ExitPopupIcon", main.popup, 2, 2001.5f, -1, 0.5f);
		// Each stat gets five inactive labels, running from "Attack level 1" to "Attack level 5"
		// and so on for the others.
		Func<string, GameObject[]> descriptions = stat => many(5, i =>
		{
			var d = label("Des" + stat + i, main.popup, 0, 2000.5f, -1, stat + " level " + (i + 1)).gameObject;
			d.SetActive(false);
			return d;
		});
		popup.showDesAtk = descriptions("Attack");
		popup.showDesDef = descriptions("Defence");
		popup.showDesCombo = descriptions("Combo");
		popup.showDesAgi = descriptions("Agility");
		popup.showDesSkill = descriptions("Skill");
		string[] stats = { "atk", "def", "combo", "agi", "skill" };
		for (int s = 0; s < 5; s++)
			for (int i = 0; i < 5; i++)
			{
				// The icons form a 5 by 5 grid. Level i sets x = -4 + 0.8i (from -4 to -0.8), and
				// stat s sets y = 2001 - 0.8s (from 2001 down to 1997.8). The names run from atk0
				// to skill4.
				var icon = box(stats[s] + i, menu.transform, -4 + 0.8f * i, 2001 - 0.8f * s, 0, 0.6f).AddComponent<ScriptIconButton>();
				icon.iconActive = shape("Active", icon.transform, -4 + 0.8f * i, 2001 - 0.8f * s, 0.1f).renderer;
				icon.iconDeactive = shape("Deactive", icon.transform, -4 + 0.8f * i, 2001 - 0.8f * s, 0.1f).renderer;
				icon.iconBuy = shape("Buy", icon.transform, -4 + 0.8f * i, 2001 - 0.8f * s, 0.1f).renderer;
			}
		// PauseHit is moved under the HUD camera, which requires buildHud to have run before
		// buildPauseMenu.
		box("PauseHit", null, 4.5f, 3003, 0, 0.5f).transform.parent = GameObject.Find("CameraGUI").transform;
	}

	// ---- monsters ----
	// a monster's body, its hitboxes (boundAtk*, in front), the points it shoots from (targetAtk*), its own parts (iTransform...)
	static GameObject monster<T>(string name, Action<T> more = null) where T : MonoBehaviour, new()
	{
		// The monster starts unparented at x 0, and mission() moves it into place.
		var m = body(name, "Monster", null, 0);
		var script = m.AddComponent<T>();
		foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// Only boundAtk fields of type Transform get a hitbox at (0, 1, 1). A boundAtk field
			// of another type is left for more to set.
			if (f.Name.StartsWith("boundAtk") && f.FieldType == typeof(Transform))
			{
				var bound = obj(f.Name, m.transform, 0, 1, 1);
				bound.tag = "BoundMonsterAtk";
				trigger(bound, 1.2f, 2, 1.2f);
				f.SetValue(script, bound.transform);
			}
			else if (f.Name.StartsWith("targetAtk", StringComparison.OrdinalIgnoreCase)) f.SetValue(script, obj(f.Name, m.transform, 0, 1, 1).transform);
			else if (f.Name == "iTransform") f.SetValue(script, m.transform);
			else if (f.Name == "iRigidbody") f.SetValue(script, m.rigidbody);
			else if (f.Name == "iAnimation") f.SetValue(script, m.animation);
			else if (f.Name == "matRenderer") f.SetValue(script, new[] { m.transform.GetChild(0).renderer });
			else if (f.Name == "money") f.SetValue(script, moneyPrefab());
			else if (f.Name == "textShowDamage") f.SetValue(script, textShowDamagePrefab());
		}
		// more runs after the field loop, so it can use or overwrite what the loop set.
		more?.Invoke(script);
		return m;
	}

	// a monster's missile: a trigger that hurts the player's hurtbox, moved by its rigidbody
	static GameObject missile<T>(string name, bool gravity = false, bool solid = false) where T : MonoBehaviour, new()
	{
		var g = shape(name);
		g.tag = "BoundMonsterAtk";
		g.AddComponent<Rigidbody>().useGravity = gravity;
		// A solid missile gets a 1 by 1 by 1 collider that is not a trigger, in place of the small
		// trigger. Only the third boss's MagicSkull uses this, together with gravity.
		if (solid) g.AddComponent<Collider>().size = new Vector3(1, 1, 1);
		else trigger(g, 0.5f, 0.5f, 1);
		g.AddComponent<T>();
		return prefab(g);
	}

	// attack clips as long as the last hit window in them
	static GameObject clips(GameObject monster, float length)
	{
		// All four attack clips get the same length. Monsters not passed through clips keep their
		// clips' existing lengths.
		foreach (var clip in new[] { "Atk1", "Atk2", "Atk3", "Atk4" }) monster.animation[clip].length = length;
		return monster;
	}

	static GameObject aiT01() { return monster<ScriptAIT01>("Dummy"); }
	static GameObject aiT02() { return monster<ScriptAIT02>("SkillDummy"); }
	static GameObject ai1_1() { return monster<ScriptAI1_1>("Monster1_1"); }
	static GameObject ai1_3() { return monster<ScriptAI1_3>("Monster1_3"); }
	static GameObject ai1_2() { return monster<ScriptAI1_2>("Monster1_2", s => s.boundAtkOut = missile<ScriptBulletAtk>("Bullet")); }
	static GameObject ai2_1() { return monster<ScriptAI2_1>("Monster2_1", s => s.knifeThrow = missile<ScriptKnifeThrow>("Knife")); }
	static GameObject ai2_2()
	{
		return monster<ScriptAI2_2>("Monster2_2", s =>
		{
			s.iceBolt = missile<ScriptIceBolt>("IceBolt");
			var blast = shape("IceBlast");
			blast.tag = "BoundMonsterAtk";
			trigger(blast, 2, 2, 2);
			blast.AddComponent<ScriptIceBlast>();
			// The blast is a 2 by 2 by 2 trigger made into its own prefab.
			s.iceBlast = prefab(blast);
		});
	}
	static GameObject ai2_3() { return clips(monster<ScriptAI2_3>("Monster2_3"), 1.5f); }
	static GameObject ai3_1() { return clips(monster<ScriptAI3_1>("Monster3_1"), 1.2f); }
	static GameObject ai3_2() { return clips(monster<ScriptAI3_2>("Monster3_2", s => s.arrow = missile<ScriptBoneArrow>("BoneArrow")), 1.5f); }
	static GameObject ai3_3()
	{
		return clips(monster<ScriptAI3_3>("Monster3_3", s =>
		{
			s.magicBullet = missile<ScriptMagicBullet>("MagicBullet");
			// the body's hits reach the monster through a bound that follows it
			var bound = obj("Monster3_3Bound", s.transform, 0, 1, 0);
			trigger(bound, 0.8f, 2, 0.8f, 0);
			var b = bound.AddComponent<ScriptAI3_3Bound>();
			b.goScript = s.transform;
			b.goRoot = s.transform;
		}), 2.3f);
	}

	static GameObject boss1()
	{
		return clips(monster<ScriptAI1_Boss>("MonsterBoss1", s =>
		{
			var kiki = shape("Kiki");
			kiki.tag = "BoundMonsterAtk";
			kiki.AddComponent<Rigidbody>();
			// Kiki has a solid collider and a rigidbody with gravity left as created.
			kiki.AddComponent<Collider>().size = new Vector3(0.6f, 1, 0.6f);
			kiki.AddComponent<Animation>();
			kiki.AddComponent<ScriptKikiAtk>();
			s.kiki = prefab(kiki);
		}), 1.3f);
	}
	static GameObject boss2()
	{
		return clips(monster<ScriptAI2_Boss>("MonsterBoss2", s =>
		{
			var drop = missile<ScriptIceDrop>("IceDrop", true);
			// The drop is built with gravity but starts kinematic.
			drop.rigidbody.isKinematic = true;
			s.iceDrop = drop;
			s.iceSmoke = prefab(shape("IceSmoke"));
		}), 2.2f);
	}
	// the third boss keeps the name its summons look for
	static GameObject boss3()
	{
		return clips(monster<ScriptAI3_Boss>("MonsterBoss3(Clone)", s =>
		{
			var bullet = missile<ScriptMagicBulletBoss>("MagicBulletBoss");
			// The splash prefab is attached to the bullet prefab's component after the bullet has
			// become a prefab.
			bullet.GetComponent<ScriptMagicBulletBoss>().fireBullet = missile<ScriptMagicBulletBossSplash>("MagicBulletBossSplash");
			s.magicAtk1 = bullet;
			s.skullAtk2 = missile<ScriptMagicSkullBullet>("MagicSkullBullet");
			s.bigSkullAtk3 = missile<ScriptMagicSkull>("MagicSkull", true, true);
			s.summonMonster = prefab(monster<ScriptAISummon>("Summon"));
			s.effectWarp = prefab(shape("EffectWarp"));
			// The boss stays between x 13 and 23, which is 1 unit inside the only zone's nodes at
			// x 12 and 24.
			s.limitXMin = nodeSpacing + 1;
			s.limitXMax = 2 * nodeSpacing - 1;
		}), 2.4f);
	}

	// null public fields get stand-ins: blank art, and children holding the component a field asks for
	static readonly Type[] childTypes = { typeof(ParticleEmitter), typeof(ParticleRenderer), typeof(ParticleSystem), typeof(TrailRenderer), typeof(Renderer), typeof(tk2dTextMesh), typeof(UILabel) };
	/// <summary>
	/// autofill visits every transform under g and each MonoBehaviour on it, and fills only the
	/// public instance fields that are still null.
	/// </summary>
	static void autofill(GameObject g)
	{
		foreach (var t in g.allTransforms())
			foreach (var script in t.gameObject.GetComponents(typeof(MonoBehaviour)))
				foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (f.GetValue(script) != null) continue;
					// For an array field, the element type decides what gets made.
					var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					Func<int, object> make = null;
					// Assets are created with Activator, so each of these types needs a
					// parameterless constructor.
					if (type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(AudioClip) || type == typeof(Material)) make = i => Activator.CreateInstance(type);
					else if (childTypes.Contains(type)) make = i => child(script, f.Name + i).AddComponent(type);
					else if (type == typeof(Transform)) make = i => shape(f.Name + i, script.transform, script.transform.position.x, script.transform.position.y, script.transform.position.z).transform;
					else if (type == typeof(GameObject)) make = i => shape(f.Name + i, script.transform, script.transform.position.x, script.transform.position.y, script.transform.position.z);
					// Fields of any other type stay null.
					if (make == null) continue;
					// A single field uses index 0, so its child is named after the field plus "0".
					if (!f.FieldType.IsArray) { f.SetValue(script, make(0)); continue; }
					// AudioClip and Texture arrays get 16 elements, and all other arrays get 5. A
					// Texture2D[] field therefore gets 5.
					int length = type == typeof(AudioClip) || type == typeof(Texture) ? 16 : 5;
					var array = Array.CreateInstance(type, length);
					for (int i = 0; i < length; i++) array.SetValue(make(i), i);
					f.SetValue(script, array);
				}
	}

	static GameObject child(Component script, string name)
	{
		// The child is placed at the script's world position and parented to its object.
		var p = script.transform.position;
		return obj(name, script.transform, p.x, p.y, p.z);
	}
}
