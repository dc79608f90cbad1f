// Stand-in for the Unity engine (UnityEngine): the one scene, the frame loop, messages, coroutines and level loads.
// The host drives it: it builds a scene through sceneBuilder, then calls Tick once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static Action<string> sceneBuilder = name => { };
		public static Action<string> log = message => { };
		public static readonly List<Exception> errors = new List<Exception>();
		public static bool building;
		public static int frameCount;
		internal static string pendingLevel;
		static float fixedTime;
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static List<GameObject> liveObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		static List<MonoBehaviour> liveScripts() { return liveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => !s.destroyed).ToList(); }

		// empties the scene and has the host build the named one
		public static void loadScene(string name)
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear();
			pendingDestroy.Clear();
			pendingLevel = null;
			Physics.reset();
			Application.loadedLevelName = name;
			log("load " + name);
			building = true;
			try { sceneBuilder(name); } finally { building = false; }
			foreach (var g in objects.ToList()) if (g.transform.parent == null) wake(g);
		}

		// the prefab keeps out of the scene: only its copies are in it
		public static GameObject makePrefab(GameObject go)
		{
			foreach (var t in go.allTransforms()) objects.Remove(t.gameObject);
			return go;
		}

		public static void reset()
		{
			objects.Clear();
			pendingDestroy.Clear();
			errors.Clear();
			pendingLevel = null;
			frameCount = 0;
			fixedTime = 0;
			Time.reset();
			Input.reset();
			PlayerPrefs.reset(null);
			GUI.clickedLabel = null;
			Application.quitRequested = false;
			// Each reset seeds Random with 1, so every run draws the same numbers, where Unity
			// starts from a different seed at each launch.
			Random.InitState(1);
		}

		public static void Tick(float dt)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			foreach (var s in liveScripts()) if (s.enabled && s.awoken && !s.started && s.gameObject.activeInHierarchy) { s.started = true; call(s, "Start"); }
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var s in liveScripts()) if (s.enabled) call(s, "FixedUpdate");
				Physics.step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			foreach (var s in liveScripts()) if (s.enabled && s.started) call(s, "Update");
			foreach (var s in liveScripts())
			{
				foreach (var co in s.coroutines.ToList()) step(co);
				s.coroutines.RemoveAll(c => c.done);
			}
			foreach (var s in liveScripts()) if (s.enabled && s.started) call(s, "LateUpdate");
			// Animations advance after LateUpdate here, while Unity moves them before LateUpdate,
			// so a LateUpdate in this stub sees the animation state from before this frame's step.
			foreach (var a in liveObjects().Where(g => g.activeInHierarchy).Select(g => g.animation).Where(a => a != null)) a.advance(Time.deltaTime);
			foreach (var s in liveScripts()) if (s.enabled && s.started) call(s, "OnGUI");
			GUI.clickedLabel = null;
			Input.endFrame();
			foreach (var p in pendingDestroy.Where(p => p.Value <= Time.time).ToList()) { pendingDestroy.Remove(p); destroyNow(p.Key); }
			if (pendingLevel != null) loadScene(pendingLevel);
		}

		internal static void destroyLater(Object obj, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }
		static void destroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (var t in go.allTransforms()) { t.gameObject.destroyed = true; foreach (var c in t.gameObject.components) c.destroyed = true; objects.Remove(t.gameObject); }
			}
			else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			else if (obj != null) obj.destroyed = true;
		}

		// Awake for every script of an object (and its children) that has come alive
		internal static void wake(GameObject go)
		{
			if (building || !go.activeInHierarchy) return;
			foreach (var t in go.allTransforms())
				if (t.gameObject.activeInHierarchy)
					foreach (var s in t.gameObject.components.OfType<MonoBehaviour>().ToList())
						if (!s.awoken) { s.awoken = true; call(s, "Awake"); }
		}

		internal static MethodInfo findMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static object convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (type.IsPrimitive || type.IsEnum)) return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
			return value;
		}

		static void call(MonoBehaviour script, string name)
		{
			// an earlier script of the frame may have put it out of the scene
			if (script.destroyed || !script.gameObject.activeInHierarchy) return;
			if (findMethod(script.GetType(), name) != null) invoke(script, name, null);
		}

		// a Unity message: reaches private methods; an IEnumerator result runs as a coroutine
		internal static void invoke(MonoBehaviour script, string name, object value)
		{
			var m = findMethod(script.GetType(), name);
			if (m == null) return;
			var ps = m.GetParameters();
			try
			{
				var result = m.Invoke(script, ps.Length == 0 ? null : new[] { convert(value, ps[0].ParameterType) });
				// Any message that returns an IEnumerator is run as a coroutine, Awake, Update,
				// FixedUpdate and LateUpdate included, whereas Unity runs only some messages, such
				// as Start, as coroutines and does not run those four that way.
				if (result is IEnumerator routine) script.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { report(e.InnerException); }
		}

		internal static void report(Exception e)
		{
			errors.Add(e);
			// each fault is told once; errors keeps them all
			string where = e.GetType().Name + e.StackTrace?.Split('\n').FirstOrDefault();
			// A fault is logged only the first time its type and top stack line occur, while Unity
			// logs every exception a script throws.
			if (errors.Count(x => x.GetType().Name + x.StackTrace?.Split('\n').FirstOrDefault() == where) == 1) log("error " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		internal static void step(Coroutine co)
		{
			if (co.done || Object.isDead(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
			if (co.readyFrame > frameCount || Time.time < co.waitUntil || (co.waitFor != null && !co.waitFor.done)) return;
			co.waitFor = null;
			while (true)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { report(e); co.done = true; return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				co.readyFrame = frameCount + 1;
				switch (top.Current)
				{
					case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
					case Coroutine c: if (c.done) continue; co.waitFor = c; return;
					case IEnumerator e: co.stack.Push(e); continue;
					default: return;
				}
			}
		}

		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			var sourceObject = original is Component comp ? comp.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var root = copy(sourceObject, null, map);
			root.name = sourceObject.name + "(Clone)";
			foreach (var c in map.Values.OfType<MonoBehaviour>()) remap(c, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			wake(root);
			return map[original];
		}

		static GameObject copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			foreach (var c in source.components) map[c] = c.copyTo(go);
			go.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(go.transform);
			foreach (var child in source.transform.children) copy(child.gameObject, go.transform, map);
			return go;
		}

		// references inside the copied prefab point at the copies; arrays and lists are the copy's own
		static void remap(MonoBehaviour script, Dictionary<Object, Object> map)
		{
			for (var t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(script);
					if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(script, mapped);
					else if (v is Array a && f.FieldType.IsArray)
					{
						var copied = (Array)a.Clone();
						for (int i = 0; i < copied.Length; i++)
							if (copied.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copied.SetValue(m, i);
						f.SetValue(script, copied);
					}
					else if (v is IList list && v.GetType().IsGenericType) f.SetValue(script, Activator.CreateInstance(v.GetType(), list));
				}
		}
	}
}
