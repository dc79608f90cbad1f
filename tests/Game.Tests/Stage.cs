// Plays a mission stage with the keys a person would press.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public static class Stage
{
	public static Transform player { get { return GlobalVar.player; } }
	public static ScriptPlayerControl control { get { return player.GetComponent<ScriptPlayerControl>(); } }

	public static void start(string scene)
	{
		Play.start(scene);
		Host.run(1.2f);
	}

	// a stage entered after the main menu, so that its first save stands
	public static void startSaved(string scene)
	{
		// The title runs for 0.2 seconds so the main menu writes the first save before the stage
		// loads.
		Play.start("Title");
		Host.run(0.2f);
		Engine.loadScene(scene);
		Host.run(1.2f);
	}

	public static void press(KeyCode key, float seconds = 0.07f)
	{
		Host.key(key, true);
		Host.run(seconds);
		Host.key(key, false);
		// One frame with the key up, so that the release is seen.
		Host.run(Host.frameTime);
	}

	// walks to x, jumping the pit on the way
	public static void walkTo(float x, float seconds = 12)
	{
		var key = x > player.position.x ? KeyCode.D : KeyCode.A;
		Host.key(key, true);
		// Stops once the time is up, within 0.5 of x, or once x is passed.
		for (float t = 0; t < seconds && Mathf.Abs(player.position.x - x) > 0.5f && (key == KeyCode.D) == (x > player.position.x); t += 0.1f)
		{
			// The pit lies between 30.6 and 32 when walking right, and L jumps over it.
			if (key == KeyCode.D && player.position.x > 30.6f && player.position.x < 32) { Host.key(KeyCode.L, true); Host.run(0.1f); Host.key(KeyCode.L, false); }
			Host.run(0.1f);
		}
		Host.key(key, false);
		Host.run(Host.frameTime);
	}

	public static GameObject[] monsters() { return GameObject.FindGameObjectsWithTag("Monster"); }

	// a monster's own private figure, such as its hp
	public static T field<T>(object script, string name)
	{
		return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(script);
	}

	/// <summary>
	/// The first MonoBehaviour is taken as the monster's AI.
	/// </summary>
	public static MonoBehaviour ai(GameObject monster) { return (MonoBehaviour)monster.GetComponents(typeof(MonoBehaviour))[0]; }

	// walks into the first fight zone, knocks its monsters out and waits till they are gone
	public static void clearZone()
	{
		walkTo(19);
		knockOutAll();
		waitFightEnd();
	}

	// the fight ends when the zone's dead monsters have left the scene
	public static void waitFightEnd()
	{
		// At most 100 steps of 0.1 seconds, ten seconds in all.
		for (int i = 0; i < 100 && GlobalVar.fightMode; i++) Host.run(0.1f);
	}

	// the blow a finisher deals, through the monster's own receiver
	public static void knockOut(GameObject monster) { monster.SendMessage("messageGetDamageKnock", 99999f); }
	public static void knockOutAll() { foreach (var m in monsters()) knockOut(m); }
}
