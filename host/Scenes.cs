// The scenes, built in code the way the scripts expect them.
// Art is blank placeholders; nothing is drawn.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Picks the scene by name: the fixed scenes come first, then the stage names in stages, then
	/// any name starting with EndMission, then the cut scenes in cutSceneLines, and anything else
	/// is only logged. For EndMission only the last character is read as its number: "EndMission3"
	/// gives '3' - '0' = 3. Once the scene is built, autofill runs over every object in it.
	/// </summary>
	public static void build(string name)
	{
		switch (name)
		{
			case "Title": title(); break;
			case "MainMenu": mainMenu(); break;
			case "MissionArena": arena(); break;
			case "StagePicker": stagePicker(); break;
			default:
				if (stages.ContainsKey(name)) { mission(name); break; }
				if (name.StartsWith("EndMission")) { endMission(name[name.Length - 1] - '0'); break; }
				if (cutSceneLines.ContainsKey(name)) { cutScene(name); break; } Engine.log("the host builds no scene " + name); break;
		}
		// ToList walks a copy of the object list, so objects that autofill creates are not visited
		// and cannot disturb the loop.
		foreach (var g in Engine.objects.ToList()) autofill(g);
	}

	// ---- helpers ----
	static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		// The parent is set before the position, and callers pass scene coordinates even for
		// children: TextPlay under btPlay gets btPlay's own -3, 100.
		if (parent != null) { g.transform.parent = parent; g.transform.localRotation = Quaternion.identity; }
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	// a box with a collider (and a renderer, as the buttons and panels have)
	static GameObject box(string name, Transform parent, float x, float y, float z, float size = 1)
	{
		var g = obj(name, parent, x, y, z);
		g.AddComponent<Renderer>();
		// The collider is a flat box, size by size and 0.1 deep. The default size is 1, and
		// BlackBorder passes 9.
		g.AddComponent<Collider>().size = new Vector3(size, size, 0.1f);
		return g;
	}

	/// <summary>
	/// Unlike box, a shape gets a renderer and no collider.
	/// </summary>
	static GameObject shape(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = obj(name, parent, x, y, z);
		g.AddComponent<Renderer>();
		return g;
	}

	/// <summary>
	/// The text defaults to empty, so a label with no text argument shows nothing until a script
	/// fills it.
	/// </summary>
	static UILabel label(string name, Transform parent, float x, float y, float z, string text = "")
	{
		var l = obj(name, parent, x, y, z).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static Camera camera(string name, float x, float y, float z)
	{
		return obj(name, null, x, y, z).AddComponent<Camera>();
	}

	/// <summary>
	/// The strings are given in Language order, index 0 En and index 1 Cn, because
	/// LocalizeObject.Set looks them up by (int)LocalizeManager.language.
	/// </summary>
	static void localized(Component text, params string[] byLanguage)
	{
		text.gameObject.AddComponent<LocalizeObject>().textByLanguage = byLanguage;
	}

	/// <summary>
	/// make is called with each index from 0 to count - 1, so many(5, ...) builds items 0 to 4.
	/// </summary>
	static T[] many<T>(int count, Func<int, T> make) { return Enumerable.Range(0, count).Select(make).ToArray(); }

	// ---- Title: it only moves on to the main menu ----
	static void title()
	{
		obj("0INIT");
		camera("Main Camera", 0, 0, -10).tag = "MainCamera";
		obj("Title").AddComponent<ScriptTitle>();
	}

	// ---- MainMenu ----
	// The GUI camera looks at the menu buttons around y 100; the main camera moves between the points below y 10
	// and sees the mission map at x 20 and the credits at x 60; the achievements camera looks at y 200.
	static void mainMenu()
	{
		// An empty 0INIT object, the same as the one the title scene makes.
		obj("0INIT");
		var music = obj("SoundControl");
		// The AudioSource is added before ScriptSoundControl because that script plays and fades
		// its object's audio.
		music.AddComponent<AudioSource>();
		music.AddComponent<ScriptSoundControl>();
		// The Animation is added first and its gameObject then takes the soldier script, so both
		// components sit on the same object.
		obj("Soldier", null, 0, -2, 0).AddComponent<Animation>().gameObject.AddComponent<ScriptSoldierMainMenu>();

		// The main camera starts at y 10, the same place as camPointUp.
		var mainCam = camera("Main Camera", 0, 10, -10);
		mainCam.tag = "MainCamera";
		var guiCam = camera("CameraGUI", 0, 100, -10);
		var gui = guiCam.transform;
		var control = obj("MainMenuControl").AddComponent<ScriptMainMenuControl>();
		control.mainCam = mainCam;
		control.guiCam = guiCam;
		control.camPointUp = obj("camPointUp", null, 0, 10, -10).transform;
		control.camPointMain = obj("camPointMain", null, 0, 0, -10).transform;
		control.camPointPlay = obj("camPointPlay", null, 20, 0, -10).transform;
		control.camPointAchive = obj("camPointAchive", null, 40, 0, -10).transform;
		control.camPointCredits = obj("camPointCredits", null, 60, 0, -10).transform;
		control.credits = obj("Credits", null, 0.2f, -2, 3.7f).transform;

		control.menuLogo = shape("menuLogo", gui, 0, 102.5f, 0).transform;
		control.menuPlay = box("btPlay", gui, -3, 100, 0).transform;
		localized(label("TextPlay", control.menuPlay, -3, 100, -0.1f), "Play", "开始");
		control.menuAchive = box("btAchive", gui, -1.5f, 100, 0).transform;
		control.menuCredits = box("btCredits", gui, 0, 100, 0).transform;
		control.menuSound = box("btSound", gui, 1.5f, 100, 0).transform;
		control.menuSoundMark = shape("SoundMark", gui, 1.5f, 100.5f, 0).transform;
		control.menuLanguage = box("btLanguage", gui, 3, 100, 0).transform;
		var moreGames = box("MoreGameBT", gui, 3, 98, 0);
		moreGames.AddComponent<ScriptMoreGames>();
		// The click targets of the main menu: the colliders of the five menu buttons and of
		// MoreGameBT.
		control.mainColliderMenu = new[] { control.menuPlay, control.menuAchive, control.menuCredits, control.menuSound, control.menuLanguage, moreGames.transform }.Select(t => t.collider).ToArray();
		control.version = label("version", gui, 4, 97, 0, "v1.0").gameObject;

		var askQuit = label("TextAskQuit", gui, 0, 101, -1);
		localized(askQuit, "Quit the game?", "退出游戏？");
		// The quit popup is four transforms: the panel, its question, and the yes and no boxes at
		// z -1, in front of the panel.
		control.popupAskQuit = new[] { shape("PopupAskQuit", gui, 0, 100, -0.5f).transform, askQuit.transform, box("TextAskYes", gui, -1, 99, -1).transform, box("TextAskNo", gui, 1, 99, -1).transform };
		control.overScreenTexture = many<Texture>(2, i => new Texture2D());

		// the mission map, seen from camPointPlay
		control.matMap = shape("Map", null, 20, 0, 1).renderer.material;
		// Five map textures for each language, named map0 to map4 and mapCN0 to mapCN4.
		control.textureMap = many<Texture>(5, i => new Texture2D { name = "map" + i });
		control.textureMapCN = many<Texture>(5, i => new Texture2D { name = "mapCN" + i });
		// The order is tutorial, missions 1 to 3, arena, back. The first five buttons step 1.5
		// apart, from x 17 to x 23.
		control.playColliderMenu = new[] { box("btMapTu", null, 17, 1, 0), box("btMapM1", null, 18.5f, 1, 0), box("btMapM2", null, 20, 1, 0), box("btMapM3", null, 21.5f, 1, 0), box("btMapArena", null, 23, 1, 0), box("btMapBack", null, 16.5f, -2.5f, 0) }.Select(g => g.collider).ToArray();
		// Each tag sits above its map button at x 17 + 1.5 * i. For example, i = 2 gives x 20,
		// over btMapM2.
		control.missionTagName = many(5, i => shape("TagMission" + i, null, 17 + 1.5f * i, 2, 0).transform);
		var bar = obj("MissionBar", null, 20, -2, 0);
		bar.AddComponent<UITexture>();
		control.missionBar = bar.transform;
		control.textShowMissionDetail = label("TextShowMissionDetail", bar.transform, 20, -2, 0);
		control.textBtGO = label("TextBtGO", bar.transform, 23, -2.5f, 0);
		// TextBtGO gets a collider of its own, so the label itself works as the GO button.
		control.textBtGO.gameObject.AddComponent<Collider>();
		control.bgContinue = box("bgContinue", null, 20, -1, -0.5f, 0.5f).transform;
		var continueText = label("TextContinue", null, 20, -0.5f, -1);
		localized(continueText, "Continue the last mission?", "继续上次的任务？");
		control.showTxtContinue = continueText.transform;
		control.btContinueYes = box("btContinueYes", null, 19, -1, -1).transform;
		control.btContinueNo = box("btContinueNo", null, 21, -1, -1).transform;
		// btBackCredits sits at the credits point x 60 and is stored in no field of the
		// controller.
		box("btBackCredits", null, 62, -2, 0);

		// the achievements viewer
		var camAchive = camera("CameraAchive", 0, 200, -10);
		var view = camAchive.transform;
		var achive = obj("Achivement").AddComponent<ScriptAchivement>();
		achive.camAchive = camAchive;
		// The three groups share one position. Each one holds one kind of achievement.
		achive.groupAchive = new[] { obj("Group_Medel", view, -2, 201, 2).transform, obj("Group_Monster", view, -2, 201, 2).transform, obj("Group_Sword", view, -2, 201, 2).transform };
		// 14 medals, 12 monsters and 8 swords, the children of groups 0, 1 and 2 in that order.
		achive.medel = many(14, i => shape("Medel" + i, achive.groupAchive[0], -2, 201, 2).transform);
		achive.monster = many(12, i => shape("Monster" + i, achive.groupAchive[1], -2, 201, 2).transform);
		achive.sword = many(8, i => shape("Sword" + i, achive.groupAchive[2], -2, 201, 2).transform);
		// The background renderers are stacked at z 5, 4 and 3, and only the black border (size 9)
		// has a collider.
		achive.bgAchivement = new[] { box("BlackBorder", view, 0, 200, 5, 9).renderer, shape("MuraQuadAchive", view, 0, 200, 4).renderer, shape("AchiveTable", view, 0, 200, 3).renderer };
		achive.btMode = new[] { box("btModeMedel", view, -4, 202.5f, 0).transform, box("btModeMonster", view, -2.5f, 202.5f, 0).transform, box("btModeSword", view, -1, 202.5f, 0).transform };
		// Six status marks, two for each mode button: x = -4 + 1.5 * (i % 3) puts i 0 and 3 at -4,
		// i 1 and 4 at -2.5, and i 2 and 5 at -1.
		achive.activeModeStatus = many(6, i => shape("ModeStatus" + i, view, -4 + 1.5f * (i % 3), 203, 0).renderer);
		achive.btBack = box("btIndexBack", view, -3, 198, 0).transform;
		achive.btNext = box("btIndexNext", view, -1, 198, 0).transform;
		// The back button of the viewer is kept in no field.
		box("btBack", view, 4, 202.5f, 0);
		achive.TxtAchivementName = label("TxtAchivementName", view, 2, 201, 0);
		achive.TxtDetail = label("TxtDetail", view, 2, 200, 0);
		achive.TxtGetAchivement1 = label("TxtGetAchivement1", view, 2, 199, 0);
		achive.TxtGetAchivement2 = label("TxtGetAchivement2", view, 2, 198.5f, 0);
	}
}
