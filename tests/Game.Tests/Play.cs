// Starts a scene through the host's own scene builders, with PlayerPrefs in memory and GlobalVar's statics fresh.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly List<string> output = new List<string>();

	public static void start(string scene)
	{
		output.Clear();
		LocalizeManager.language = Language.En;
		Host.start("Title", null, output.Add);
		typeof(GlobalVar).TypeInitializer.Invoke(null, null);
		if (scene != "Title") Engine.loadScene(scene);
	}

	public static T find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
