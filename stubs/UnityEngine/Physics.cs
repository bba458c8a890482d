// Stand-in for Unity's physics: Rigidbody (gravity, velocity, isKinematic), Box, Capsule and
// Sphere colliders taken as axis-aligned boxes in world space, Physics.Raycast/RaycastAll, trigger
// and collision messages, and rigidbodies stopped by the solid colliders they run into.
// A small physics written for the game's scripts, not Unity's or PhysX's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Intersects(Bounds b) =>
			min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct ContactPoint
	{
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class Collider : Component
	{
		bool _Enabled = true;
		public bool enabled { get => _Enabled; set => _Enabled = value; }
		public bool isTrigger;
		public Vector3 center;
		public PhysicMaterial sharedMaterial;
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		/// <summary>
		/// Each shape becomes an axis-aligned box: this size scaled by lossyScale, placed at the
		/// transformed center. The object's rotation never turns the box, for contacts and raycasts
		/// alike. Unity collides the real box, sphere or capsule.
		/// </summary>
		protected virtual Vector3 LocalSize => Vector3.one;
		public Bounds bounds
		{
			get
			{
				var s = Vector3.Scale(LocalSize, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
		internal bool Live => !_Destroyed && _Enabled && gameObject.activeInHierarchy && !gameObject._IsAsset;
	}

	public class PhysicMaterial : Object { }

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalSize => size;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		protected override Vector3 LocalSize => Vector3.one * radius * 2f;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		protected override Vector3 LocalSize
		{
			get { var s = Vector3.one * radius * 2f; s[direction] = Math.Max(height, radius * 2f); return s; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		/// <summary>
		/// This field is only stored: the physics here never rotates a body, and a Rigidbody has no
		/// mass or drag.
		/// </summary>
		public bool freezeRotation;
		internal bool Live => !_Destroyed && gameObject.activeInHierarchy && !gameObject._IsAsset;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		static HashSet<(Collider, Collider)> _Triggers = new HashSet<(Collider, Collider)>();
		static Dictionary<(Collider, Collider), Vector3> _Contacts = new Dictionary<(Collider, Collider), Vector3>();

		internal static void Reset() { _Triggers.Clear(); _Contacts.Clear(); }

		static IEnumerable<Collider> AllColliders() =>
			Engine.SceneObjects.ToArray().SelectMany(g => g._Components.OfType<Collider>()).Where(c => c.Live);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			direction = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (var c in AllColliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (RayBox(origin, direction, c.bounds, out float d) && d <= distance)
					hits.Add(new RaycastHit { collider = c, distance = d });
			}
			return hits.ToArray();
		}

		/// <summary>
		/// The slab test starts at a tMin of 0, so a ray whose origin lies inside a box hits it at
		/// distance 0. Unity's raycasts do not report a collider that contains the origin.
		/// </summary>
		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float dist)
		{
			float tMin = 0, tMax = float.PositiveInfinity; dist = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < b.min[i] || o[i] > b.max[i]) return false;
					continue;
				}
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tMin) tMin = t1;
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			dist = tMin;
			return true;
		}

		/// <summary>One physics step: moves the rigidbodies, stops them at solid colliders and sends
		/// the trigger and collision messages.</summary>
		internal static void Step(float dt)
		{
			var colliders = AllColliders().ToList();
			var bodies = Engine.SceneObjects.ToArray().Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null && r.Live).ToList();
			var owner = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			var contacts = new Dictionary<(Collider, Collider), Vector3>();
			foreach (var body in bodies)
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				foreach (var mine in colliders.Where(c => !c.isTrigger && owner[c] == body))
					foreach (var other in colliders)
					{
						// Only the moving body is pushed out, along the axis of least overlap. The
						// other collider stays put even when it belongs to a dynamic body. Unlike
						// in Unity, mass, bounce and friction play no part, and sharedMaterial is
						// ignored.
						if (other.isTrigger || owner[other] == body || !Overlap(mine.bounds, other.bounds, out Vector3 push)) continue;
						body.transform.position += push;
						var n = push.normalized;
						if (Vector3.Dot(body.velocity, n) < 0) body.velocity -= n * Vector3.Dot(body.velocity, n);
						var key = Key(mine, other);
						contacts[key] = key.Item1 == mine ? n : -n;
					}
			}
			var triggers = new HashSet<(Collider, Collider)>();
			foreach (var a in colliders.Where(c => owner[c] != null))
				foreach (var b in colliders)
				{
					if (a == b || owner[a] == owner[b] || !(a.isTrigger || b.isTrigger)) continue;
					if (a.bounds.Intersects(b.bounds)) triggers.Add(Key(a, b));
				}
			foreach (var pair in triggers) Send(pair, _Triggers.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", null);
			foreach (var pair in _Triggers.Where(p => !triggers.Contains(p)).ToList())
				if (pair.Item1.Live && pair.Item2.Live) Send(pair, "OnTriggerExit", null);
			_Triggers = triggers;
			foreach (var kv in contacts) Send(kv.Key, _Contacts.ContainsKey(kv.Key) ? "OnCollisionStay" : "OnCollisionEnter", kv.Value);
			foreach (var pair in _Contacts.Keys.Where(p => !contacts.ContainsKey(p)).ToList())
				if (pair.Item1.Live && pair.Item2.Live) Send(pair, "OnCollisionExit", Vector3.zero);
			_Contacts = contacts;
		}

		static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

		static bool Overlap(Bounds a, Bounds b, out Vector3 push)
		{
			push = Vector3.zero;
			if (!a.Intersects(b)) return false;
			float best = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				float amount = up < down ? up : -down;
				if (Math.Abs(amount) < best) { best = Math.Abs(amount); push = Vector3.zero; var p = push; p[i] = amount; push = p; }
			}
			return best > 1e-5f;
		}

		static void Send((Collider, Collider) pair, string message, Vector3? normal)
		{
			Deliver(pair.Item1, pair.Item2, message, normal);
			Deliver(pair.Item2, pair.Item1, message, normal.HasValue ? -normal.Value : (Vector3?)null);
		}

		static void Deliver(Collider self, Collider other, string message, Vector3? normal)
		{
			if (!self.Live) return;
			object arg = other;
			if (normal.HasValue)
				arg = new Collision
				{
					collider = other,
					contacts = new[] { new ContactPoint { normal = normal.Value } },
				};
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			var body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject && body.Live)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
