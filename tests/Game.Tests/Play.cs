// Starts a scene through the host's own scene builders, with PlayerPrefs in memory and GlobalVar's statics fresh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
		resetGlobalVar();
		if (scene != "Title") Engine.loadScene(scene);
	}

	// GlobalVar's statics as its initializers left them, put back before each test
	static Dictionary<FieldInfo, object> firstValues;
	static void resetGlobalVar()
	{
		var fields = typeof(GlobalVar).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		// Taken once, with arrays and lists copied so that a test changing them cannot change
		// these.
		if (firstValues == null) firstValues = fields.ToDictionary(f => f, f => copy(f.GetValue(null)));
		// Copied again, so that no test shares an array with the stored values.
		foreach (var f in fields) f.SetValue(null, copy(firstValues[f]));
		// Set after the reset, which would otherwise put it back to its first value.
		GlobalVar.init = GameObject.Find("0INIT").transform;
	}
	static object copy(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is IList list) return Activator.CreateInstance(value.GetType(), list);
		return value;
	}

	public static T find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
