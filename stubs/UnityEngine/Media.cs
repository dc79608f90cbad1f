// Stand-in for the Unity engine (UnityEngine): rendering, particles, audio and animation as state only; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out var t) ? t : null; }
		/// <summary>
		/// MemberwiseClone shares the textures dictionary, so SetTexture on a copied material also
		/// changes the original, while a Unity material instance has its own properties.
		/// </summary>
		internal Material copy() { var m = (Material)MemberwiseClone(); return m; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		internal override Component copyTo(GameObject go)
		{
			var copy = (Renderer)base.copyTo(go);
			copy.material = material.copy();
			return copy;
		}
	}
	public class ParticleRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit;
		public bool enabled = true;
		public float minSize, maxSize, maxEnergy;
		public Vector3 worldVelocity;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		/// <summary>
		/// Unity's IsAlive stays true after Stop while particles remain, while here it follows
		/// isPlaying only.
		/// </summary>
		public bool IsAlive() { return isPlaying; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AnimationState
	{
		public string name;
		public float length = Animation.defaultLength;
		public float speed = 1;
		public float time;
		public int layer;
		internal bool playing, queued;
	}

	public class Animation : Behaviour
	{
		// every clip lasts this long unless the host sets its state's length
		public static float defaultLength = 1;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var s))
					states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
		public bool IsPlaying(string name) { return states.TryGetValue(name, out var s) && s.playing; }
		public bool Play() { return true; }
		public bool Play(string name)
		{
			var s = this[name];
			foreach (var other in states.Values.Where(o => o != s && o.layer == s.layer)) { other.playing = false; other.queued = false; }
			if (!s.playing) s.time = 0;
			s.playing = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFadeQueued(string name) { this[name].queued = true; }
		public void Stop() { foreach (var s in states.Values) { s.playing = false; s.time = 0; } }
		public void Stop(string name) { var s = this[name]; s.playing = false; s.time = 0; }

		internal void advance(float dt)
		{
			foreach (var s in states.Values.Where(s => s.playing).ToList())
			{
				s.time += dt * s.speed;
				// Every clip stops at its end and rewinds, while in Unity a clip whose wrap mode
				// loops carries on.
				if (s.time >= s.length) { s.playing = false; s.time = 0; }
			}
			foreach (var q in states.Values.Where(q => q.queued && !states.Values.Any(s => s.playing && s.layer == q.layer)).ToList())
			{
				q.queued = false;
				Play(q.name);
			}
		}
		internal override Component copyTo(GameObject go)
		{
			var copy = (Animation)base.copyTo(go);
			copy.states = states.ToDictionary(p => p.Key, p => new AnimationState { name = p.Value.name, length = p.Value.length, speed = p.Value.speed, layer = p.Value.layer });
			return copy;
		}
	}
}
