// Stand-in for the Unity engine (UnityEngine): plain physics with boxes: triggers, collisions, rigidbodies with gravity,
// ray casts and sphere overlaps, and the camera's screen rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		// the box around the transform, in world space, along the world axes
		internal Vector3 worldCenter { get { return transform.position + Vector3.Scale(center, transform.worldScale); } }
		internal Vector3 extents { get { var s = Vector3.Scale(size, transform.worldScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
		internal bool overlaps(Collider other, float margin)
		{
			Vector3 d = worldCenter - other.worldCenter, e = extents + other.extents;
			return Math.Abs(d.x) < e.x + margin && Math.Abs(d.y) < e.y + margin && Math.Abs(d.z) < e.z + margin;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		/// <summary>
		/// The position argument is ignored, so no spin is added, whereas Unity also turns a force
		/// applied away from the centre of mass into torque.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class Camera : Behaviour
	{
		// a plain orthographic view: a pixel is this many units across
		public static float unitsPerPixel = 0.01f;
		public Ray ScreenPointToRay(Vector3 position)
		{
			var t = transform;
			return new Ray(t.position + t.right * ((position.x - Screen.width / 2f) * unitsPerPixel) + t.up * ((position.y - Screen.height / 2f) * unitsPerPixel), t.forward);
		}
		// the host's inverse of ScreenPointToRay
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			var d = world - transform.position;
			return new Vector3(Vector3.Dot(d, transform.right) / unitsPerPixel + Screen.width / 2f, Vector3.Dot(d, transform.up) / unitsPerPixel + Screen.height / 2f, Vector3.Dot(d, transform.forward));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static List<Collider> colliders() { return Engine.liveObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.live).ToList(); }

		internal static void step(float dt)
		{
			var all = colliders();
			foreach (var body in Engine.liveObjects().Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(b => b != null && !b.isKinematic).ToList())
			{
				if (body.useGravity) body.velocity += gravity * dt;
				var own = body.collider;
				float bottomBefore = own != null && own.live ? own.worldCenter.y - own.extents.y : 0;
				body.transform.position += body.velocity * dt;
				if (own == null || !own.live || own.isTrigger) continue;
				// rests on the solid boxes below it; a box with no rigidbody keeps it out from the sides too
				foreach (var other in all)
					if (other != own && !other.isTrigger && other.gameObject != body.gameObject && own.overlaps(other, 0))
					{
						float top = other.worldCenter.y + other.extents.y;
						if (bottomBefore >= top - 0.05f && body.velocity.y <= 0)
						{
							body.transform.position += new Vector3(0, top - (own.worldCenter.y - own.extents.y), 0);
							body.velocity.y = 0;
						}
						else if (other.rigidbody == null)
						{
							Vector3 d = own.worldCenter - other.worldCenter, e = own.extents + other.extents;
							float px = e.x - Math.Abs(d.x), pz = e.z - Math.Abs(d.z);
							body.transform.position += px <= pz ? new Vector3(Math.Sign(d.x) * px, 0, 0) : new Vector3(0, 0, Math.Sign(d.z) * pz);
						}
					}
			}
			var nowTouching = new HashSet<(Collider, Collider)>();
			var nowContacts = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject) continue;
					if (a.isTrigger || b.isTrigger) { if (a.overlaps(b, 0)) nowTouching.Add((a, b)); }
					else if ((a.rigidbody != null || b.rigidbody != null) && a.overlaps(b, 0.01f)) nowContacts.Add((a, b));
				}
			foreach (var p in nowTouching)
			{
				string message = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				send(p.Item1, message, p.Item2);
				send(p.Item2, message, p.Item1);
			}
			foreach (var p in touching.Where(p => !nowTouching.Contains(p) && p.Item1.live && p.Item2.live))
			{
				send(p.Item1, "OnTriggerExit", p.Item2);
				send(p.Item2, "OnTriggerExit", p.Item1);
			}
			// Only OnCollisionEnter is sent here, whereas Unity also sends OnCollisionStay each
			// step while two colliders touch and OnCollisionExit when they part.
			foreach (var p in nowContacts.Where(p => !contacts.Contains(p)))
			{
				send(p.Item1, "OnCollisionEnter", new Collision { collider = p.Item2 });
				send(p.Item2, "OnCollisionEnter", new Collision { collider = p.Item1 });
			}
			touching = nowTouching;
			contacts = nowContacts;
		}

		static void send(Collider to, string message, object other)
		{
			if (to.live && !Object.isDead(other as Collider ?? ((Collision)other).collider)) to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// The mask -1 takes every layer, whereas Unity's default mask leaves out the Ignore
		/// Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			float nearest = distance;
			foreach (var c in colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				Vector3 min = c.worldCenter - c.extents, max = c.worldCenter + c.extents;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
					float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				// a ray that starts inside a box does not hit it
				if (miss || near > far || near < 0 || near > nearest) continue;
				nearest = near;
				hit = new RaycastHit { collider = c, distance = near, point = origin + direction * near };
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).Where(c =>
			{
				Vector3 min = c.worldCenter - c.extents, max = c.worldCenter + c.extents;
				var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
				return Vector3.Distance(closest, position) <= radius;
			}).ToArray();
		}

		internal static void reset() { touching.Clear(); contacts.Clear(); }
	}
}
