// Stand-in for the Unity engine (UnityEngine): objects, components, the scene registry, Instantiate and Destroy.
// Own code written from the game's calls; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool isDead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return isDead(a) ? isDead(b) : !isDead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !isDead(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o is null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.instantiate(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!isDead(obj)) Engine.destroyLater(obj, t); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.liveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		bool activeSelf = true;
		internal bool activeSelfValue { get { return activeSelf; } set { activeSelf = value; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			addComponent(new Transform());
			Engine.objects.Add(this);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			if (register) Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.wake(this);
		}
		public void SetActiveRecursively(bool value)
		{
			activeSelf = value;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(value);
			if (value) Engine.wake(this);
		}

		internal Component addComponent(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = (T)addComponent(new T());
			if (!Engine.building && activeInHierarchy) Engine.wake(this);
			return c;
		}
		public Component AddComponent(Type type)
		{
			var c = addComponent((Component)Activator.CreateInstance(type));
			if (!Engine.building && activeInHierarchy) Engine.wake(this);
			return c;
		}
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(c => !isDead(c as Object)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }

		public Transform[] allTransforms() { return new[] { transform }.Concat(transform.children.SelectMany(c => c.gameObject.allTransforms())).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// The options argument is ignored here: with RequireReceiver, Unity logs an error when no
		/// script has the method, while this stub stays silent.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (isDead(this)) throw new NullReferenceException("SendMessage " + methodName + " to a destroyed object");
			foreach (var script in components.OfType<MonoBehaviour>().ToArray())
				if (!script.destroyed) Engine.invoke(script, methodName, value);
		}

		/// <summary>
		/// Only a match on the whole name counts here, whereas Unity also reads a name containing a
		/// slash as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.liveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.liveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.liveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		// a copy for Instantiate: the same field values, on another object
		internal virtual Component copyTo(GameObject go)
		{
			// MemberwiseClone shares lists, arrays and other references between the original and
			// the copy, and copies private unserialized fields too, whereas Unity's Instantiate
			// gives the copy its own serialized lists and arrays and leaves unserialized fields at
			// their defaults.
			var copy = (Component)MemberwiseClone();
			go.addComponent(copy);
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal float waitUntil;
		internal int readyFrame;
		internal Coroutine waitFor;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) { this.owner = owner; this.methodName = methodName; stack.Push(routine); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public bool useGUILayout = true;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return startCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.findMethod(GetType(), methodName);
			var args = m.GetParameters().Length == 0 ? null : new[] { Engine.convert(value, m.GetParameters()[0].ParameterType) };
			return startCoroutine((IEnumerator)m.Invoke(this, args), methodName);
		}
		Coroutine startCoroutine(IEnumerator routine, string methodName)
		{
			var co = new Coroutine(this, routine, methodName);
			coroutines.Add(co);
			Engine.step(co); // runs to its first yield now, as Unity does
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (var co in coroutines.Where(c => c.methodName == methodName)) co.done = true; }
		public void StopAllCoroutines() { foreach (var co in coroutines) co.done = true; }
		internal override Component copyTo(GameObject go)
		{
			var copy = (MonoBehaviour)base.copyTo(go);
			copy.awoken = copy.started = false;
			copy.coroutines = new List<Coroutine>();
			return copy;
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
