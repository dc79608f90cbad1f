// The host's commands: run SECONDS, key NAME down|up, click NAME, button LABEL, show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every command advances the game only through Engine.Tick with frameTime, so time in the host
/// moves in whole frames and one command finishes before the next is read.
/// </summary>
public static class Host
{
	/// <summary>
	/// One frame is 1/30 s, so "run 1" ticks 30 frames and "run 0.1" ticks 3.
	/// </summary>
	public const float frameTime = 1f / 30;
	/// <summary>
	/// Output goes nowhere until start replaces this with the caller's writer.
	/// </summary>
	static Action<string> print = s => { };

	// starts the engine at a scene; prefsPath null keeps PlayerPrefs in memory (tests)
	public static void start(string scene, string prefsPath, Action<string> output)
	{
		print = output;
		// The engine is reset before anything else is set up, so each start begins from an empty
		// engine.
		Engine.reset();
		// Clearing the snapshot makes the first show after a start list every pref as changed.
		shownPrefs = new Dictionary<string, string>();
		PlayerPrefs.reset(prefsPath);
		// The lambda reads the print field each time it is called, so engine log lines go to
		// whichever writer start installed last.
		Engine.log = s => print(s);
		Engine.sceneBuilder = Scenes.build;
		Engine.loadScene(scene);
	}

	public static void command(string line)
	{
		// The line splits into at most two pieces, the command word and the rest. For "  click
		// Door 0.5" this gives "click" and "Door 0.5", and any extra spaces left at the front of
		// the rest are trimmed below.
		var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		// A blank or all-space line does nothing.
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			// Invariant culture makes "0.5" parse the same in every locale. A value that is not a
			// number throws out of command.
			case "run": run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "key":
				var parts = arg.Split(' ');
				// A missing second word means down, and any word other than "down" means up. So
				// "key Space" presses the key and "key Space up" releases it. The key name must
				// match a KeyCode member exactly, or Enum.Parse throws.
				key((KeyCode)Enum.Parse(typeof(KeyCode), parts[0]), parts.Length < 2 || parts[1] == "down");
				break;
			case "click":
				var clickArgs = arg.Split(' ');
				click(clickArgs[0], clickArgs.Length > 1 ? float.Parse(clickArgs[1], System.Globalization.CultureInfo.InvariantCulture) : 0);
				break;
			case "button": button(arg); break;
			case "show": print(show()); break;
			// An unknown command is reported instead of thrown, so the read loop keeps going.
			default: print("unknown command " + words[0]); break;
		}
	}

	public static void run(float seconds)
	{
		// The bound is recomputed each pass, and the loop stops early once the game asks to quit.
		// For example, run 2 gives round(60) = 60 ticks.
		for (int i = 0; i < Math.Round(seconds / frameTime) && !Application.quitRequested; i++) Engine.Tick(frameTime);
	}

	public static void key(KeyCode code, bool down) { Input.setKey(code, down); }

	// mouse down and up over the collider (held that many seconds between), as seen by the first enabled camera whose ray reaches it
	public static bool click(string name, float hold = 0)
	{
		// Each enabled collider with that name is tried against each camera in turn, and the first
		// pair that passes every check gets the click.
		foreach (var collider in ((Collider[])UnityEngine.Object.FindObjectsOfType(typeof(Collider))).Where(c => c.name == name && c.enabled))
			foreach (var cam in (Camera[])UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
			{
				if (!cam.enabled) continue;
				var screen = cam.WorldToScreenPoint(collider.transform.position);
				RaycastHit hit;
				// A pair is skipped when the point is behind the camera (z <= 0), outside the
				// screen rectangle, or when the 100-unit ray from that screen point first hits
				// some other collider.
				if (screen.z <= 0 || screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height || !Physics.Raycast(cam.ScreenPointToRay(screen), out hit, 100) || hit.collider != collider) continue;
				// A click costs 2 + round(hold × 30) ticks: one frame with the button down, the
				// hold, then one frame with it up. Each edge therefore lands in its own frame.
				Input.setMouse(screen, true);
				Engine.Tick(frameTime);
				run(hold);
				Input.setMouse(screen, false);
				Engine.Tick(frameTime);
				return true;
			}
		// When no collider and camera pair qualifies, the click is reported and nothing is ticked.
		print("nothing named " + name + " to click");
		return false;
	}

	public static void button(string label)
	{
		// The label stays set while exactly one frame is ticked.
		GUI.clickedLabel = label;
		Engine.Tick(frameTime);
	}

	/// <summary>
	/// This holds the prefs as they stood at the last show, and is used to print only what changed
	/// since then.
	/// </summary>
	static IDictionary<string, string> shownPrefs = new Dictionary<string, string>();

	// the loaded scene, GlobalVar's player figures, the visible texts and the PlayerPrefs changed since the last show
	public static string show()
	{
		var lines = new List<string> { "scene " + Application.loadedLevelName };
		// The figures appear whenever an object named 0INIT exists. Stages and cut scenes both
		// create one.
		if (GameObject.Find("0INIT") != null)
			lines.Add(string.Format("level {0} exp {1} money {2} hp {3} sp {4} statPoint {5} soundVolume {6} language {7}",
				GlobalVar.level, GlobalVar.exp, GlobalVar.money, GlobalVar.hp, GlobalVar.sp, GlobalVar.statPoint, GlobalVar.soundVolume, LocalizeManager.language));
		// A forward.x of exactly 0 counts as left. Monster positions are printed as x only, with
		// one decimal.
		if (GameObject.Find("0INIT") != null && GlobalVar.player != null)
			lines.Add(string.Format("player at {0:F1} {1:F1} facing {2} fight {3} monsters at [{4}]", GlobalVar.player.position.x, GlobalVar.player.position.y, GlobalVar.player.forward.x > 0 ? "right" : "left", GlobalVar.fightMode ? "on" : "off",
				string.Join(" ", GameObject.FindGameObjectsWithTag("Monster").Select(m => m.transform.position.x.ToString("F1")))));
		foreach (var label in (UILabel[])UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
			if (label.text != "") lines.Add("text " + label.name + ": " + label.text);
		foreach (var mesh in (tk2dTextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)))
			if (mesh.shownText != "") lines.Add("text " + mesh.name + ": " + mesh.shownText);
		var prefs = PlayerPrefs.all();
		// Only keys that are new or whose value changed are listed. Removed keys are not shown,
		// and the "prefs" line appears even when nothing changed.
		lines.Add("prefs " + string.Join(" ", prefs.Where(p => !shownPrefs.TryGetValue(p.Key, out var v) || v != p.Value).Select(p => p.Key + "=" + p.Value)));
		shownPrefs = prefs;
		return string.Join("\n", lines);
	}
}
