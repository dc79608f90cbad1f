// Stand-in for the Unity engine (UnityEngine): Time, Input (set by the host), PlayerPrefs, Application, Screen, Debug, GUI, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		internal static void reset() { deltaTime = 0; time = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public enum KeyCode { None, A, D, J, K, L, Escape, Backspace }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static bool mouseHeld, mousePressed, mouseReleased;
		public static Vector3 mousePosition;
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		// the host's side: keys and the mouse as a person would use them
		public static void setKey(KeyCode key, bool down)
		{
			if (down && held.Add(key)) pressed.Add(key);
			if (!down && held.Remove(key)) released.Add(key);
		}
		public static void setMouse(Vector3 position, bool down)
		{
			mousePosition = position;
			if (down && !mouseHeld) mousePressed = true;
			if (!down && mouseHeld) mouseReleased = true;
			mouseHeld = down;
		}
		internal static void endFrame() { pressed.Clear(); released.Clear(); mousePressed = mouseReleased = false; }
		internal static void reset() { held.Clear(); endFrame(); mouseHeld = false; mousePosition = Vector3.zero; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike in Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mousePressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseReleased; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string filePath;

		// the host keeps the preferences in a file; without one they live in memory
		public static void reset(string path)
		{
			values.Clear();
			filePath = path;
			if (path != null && File.Exists(path))
				foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('\t')))
					values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
		}
		public static IDictionary<string, string> all() { return new SortedDictionary<string, string>(values, StringComparer.Ordinal); }
		static void set(string key, string value)
		{
			values[key] = value;
			if (filePath != null) File.WriteAllLines(filePath, values.Select(p => p.Key + "\t" + p.Value));
		}
		public static void SetInt(string key, int value) { set(key, value.ToString()); }
		/// <summary>
		/// Any stored value that parses as a number counts here, whereas Unity keeps ints and
		/// strings apart and gives 0 for a key saved with SetString.
		/// </summary>
		public static int GetInt(string key) { return values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0; }
		public static void SetString(string key, string value) { set(key, value); }
		public static string GetString(string key) { return values.TryGetValue(key, out var v) ? v : ""; }
	}

	public enum RuntimePlatform { WindowsEditor, OSXPlayer, WindowsPlayer, WindowsWebPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static bool quitRequested;
		public static bool isEditor { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		// the switch happens at the end of the frame
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { quitRequested = true; Engine.log("quit"); }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log("log " + message); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class GUI
	{
		// the label of the button the host clicked this frame
		public static string clickedLabel;
		/// <summary>
		/// The position is ignored, and every button with the clicked label returns true, whereas
		/// Unity returns true only for the one button that was clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { return text == clickedLabel; }
	}
}
