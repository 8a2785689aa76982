// Stand-in for the Unity engine's physics as the game uses it: NGUI's click colliders (Collider,
// BoxCollider) and 2D physics (Rigidbody2D, circle and box colliders, enter messages, layers that
// ignore each other, CircleCast, CircleCastAll, OverlapPoint, LayerMask).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	/// <summary>
	/// Moves by its velocity each frame unless kinematic; there is no gravity and no collision
	/// response, the scripts place what they hit.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float gravityScale = 1;
		public RigidbodyInterpolation2D interpolation;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null && !body.pendingDestroy)
						return body;
				}
				return null;
			}
		}

		internal Vector2 center { get { return transform.position; } }

		/// <summary>
		/// The point of this collider's edge nearest to p, and the outward normal there.
		/// </summary>
		internal virtual Vector2 Surface(Vector2 p, out Vector2 normal) { normal = Vector2.up; return center; }

		/// <summary>
		/// The first distance along dir at which a circle of the given radius from origin touches
		/// this collider, or null.
		/// </summary>
		internal virtual float? Sweep(Vector2 origin, float radius, Vector2 dir, float distance) { return null; }

		internal float? Overlap(Vector2 point, float radius)
		{
			Vector2 normal;
			Vector2 s = Surface(point, out normal);
			bool inside = Contains(point);
			return inside || (point - s).magnitude < radius ? (float?)0 : null;
		}

		internal virtual bool Contains(Vector2 point) { return false; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }

		internal override Vector2 Surface(Vector2 p, out Vector2 normal)
		{
			normal = (p - center).normalized;
			if (normal == Vector2.zero)
				normal = Vector2.up;
			return center + normal * worldRadius;
		}

		internal override bool Contains(Vector2 point) { return (point - center).magnitude <= worldRadius; }

		internal override float? Sweep(Vector2 origin, float r, Vector2 dir, float distance)
		{
			Vector2 m = origin - center;
			float reach = r + worldRadius;
			float c = Vector2.Dot(m, m) - reach * reach;
			if (c <= 0)
				return 0;
			float b = Vector2.Dot(m, dir);
			float disc = b * b - c;
			if (b > 0 || disc < 0)
				return null;
			float t = -b - (float)Math.Sqrt(disc);
			return t <= distance ? (float?)t : null;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal Vector2 half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; } }

		internal override bool Contains(Vector2 point)
		{
			Vector2 d = point - center;
			return Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y;
		}

		internal override Vector2 Surface(Vector2 p, out Vector2 normal)
		{
			Vector2 c = center, h = half, d = p - c;
			if (!Contains(p))
			{
				Vector2 q = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y)) + c;
				normal = (p - q).normalized;
				return q;
			}
			if (h.x - Math.Abs(d.x) < h.y - Math.Abs(d.y))
			{
				normal = new Vector2(Math.Sign(d.x) == 0 ? 1 : Math.Sign(d.x), 0);
				return new Vector2(c.x + normal.x * h.x, p.y);
			}
			normal = new Vector2(0, Math.Sign(d.y) == 0 ? 1 : Math.Sign(d.y));
			return new Vector2(p.x, c.y + normal.y * h.y);
		}

		internal override float? Sweep(Vector2 origin, float r, Vector2 dir, float distance)
		{
			Vector2 c = center, h = half + new Vector2(r, r);
			float tMin = 0, tMax = distance;
			for (int axis = 0; axis < 2; axis++)
			{
				float o = axis == 0 ? origin.x - c.x : origin.y - c.y;
				float d = axis == 0 ? dir.x : dir.y;
				float e = axis == 0 ? h.x : h.y;
				if (Math.Abs(d) < 1e-8f)
				{
					if (Math.Abs(o) > e)
						return null;
					continue;
				}
				float t1 = (-e - o) / d, t2 = (e - o) / d;
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax)
					return null;
			}
			return tMin;
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 centroid;
		public float distance;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		/// <summary>
		/// Each name asked for gets a stable number of its own.
		/// </summary>
		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			if (i >= 0 && name.Length > 0)
				return i;
			names.Add(name);
			return names.Count - 1;
		}

	}

	public static class Physics2D
	{
		public const int AllLayers = -1;
		const float Substep = 0.05f;

		static readonly HashSet<int> ignored = new HashSet<int>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignored.Add(Math.Min(layer1, layer2) * 64 + Math.Max(layer1, layer2));
		}

		static bool Ignores(int layer1, int layer2) { return ignored.Contains(Math.Min(layer1, layer2) * 64 + Math.Max(layer1, layer2)); }

		static bool Live(Component c) { return c != null && !c.pendingDestroy && !c.gameObject.pendingDestroy && c.gameObject.activeInHierarchy; }

		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			return Engine.LiveObjects().SelectMany(g => g.GetComponents<Collider2D>())
				.Where(c => c.enabled && Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		/// <summary>
		/// Moves the bodies in small steps, so a fast ball cannot pass through another, and reports
		/// each pair that starts to touch.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Rigidbody2D> bodies = Engine.LiveObjects().SelectMany(g => g.GetComponents<Rigidbody2D>()).Where(b => Live(b) && !b.isKinematic).ToList();
			float fastest = bodies.Select(b => b.velocity.magnitude * dt).DefaultIfEmpty(0).Max();
			int steps = Math.Max(1, (int)Math.Ceiling(fastest / Substep));
			for (int i = 0; i < steps; i++)
			{
				foreach (Rigidbody2D b in bodies)
					if (Live(b) && !b.isKinematic)
						b.transform.position = b.transform.position + (Vector3)(b.velocity * (dt / steps));
				DetectContacts();
			}
		}

		static void DetectContacts()
		{
			List<Collider2D> all = Colliders(AllLayers).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> started = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb || Ignores(a.gameObject.layer, b.gameObject.layer) || !Touch(a, b))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
						started.Add((a, b));
				}
			}
			touching = now;
			// A continuous solver stops a fast body at its first contact; a substep may find two at
			// once, so the nearest is reported and each collider gets one collision a substep.
			HashSet<Collider2D> collided = new HashSet<Collider2D>();
			foreach (var pair in started.OrderBy(p => (p.Item1.center - p.Item2.center).magnitude))
			{
				Collider2D a = pair.Item1, b = pair.Item2;
				if (!Live(a) || !Live(b) || !a.enabled || !b.enabled)
					continue;
				if (a.isTrigger || b.isTrigger)
				{
					Notify(a, "OnTriggerEnter2D", b);
					Notify(b, "OnTriggerEnter2D", a);
				}
				else if (collided.Add(a) & collided.Add(b))
				{
					// The side at rest hears first, so it sees the moving one as it was on contact.
					if (a.attachedRigidbody != null)
					{
						a = pair.Item2;
						b = pair.Item1;
					}
					Collision2D toA = Contact(a, b), toB = Contact(b, a);
					Notify(a, "OnCollisionEnter2D", toA);
					Notify(b, "OnCollisionEnter2D", toB);
				}
			}
		}

		static bool Touch(Collider2D a, Collider2D b)
		{
			CircleCollider2D circle = a as CircleCollider2D ?? b as CircleCollider2D;
			if (circle == null)
			{
				Vector2 d = a.center - b.center, ha = ((BoxCollider2D)a).half, hb = ((BoxCollider2D)b).half;
				return Math.Abs(d.x) < ha.x + hb.x && Math.Abs(d.y) < ha.y + hb.y;
			}
			return (circle == a ? b : a).Overlap(circle.center, circle.worldRadius) != null;
		}

		/// <summary>
		/// The contact lies on the other collider's edge, its normal pointing at the receiver.
		/// </summary>
		static Collision2D Contact(Collider2D receiver, Collider2D other)
		{
			Vector2 normal;
			Vector2 point = other.Surface(receiver.center, out normal);
			return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
		}

		static void Notify(Collider2D receiver, string message, object argument)
		{
			foreach (MonoBehaviour b in receiver.GetComponents<MonoBehaviour>())
				Engine.Send(b, message, new[] { argument });
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return Colliders(layerMask).FirstOrDefault(c => c.Contains(point)); }

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			return CircleCastAll(origin, radius, direction, distance, layerMask).FirstOrDefault();
		}

		/// <summary>
		/// Every collider the moving circle meets, nearest first; with no distance or direction it
		/// is an overlap test at origin.
		/// </summary>
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			bool overlapOnly = distance <= 0 || dir == Vector2.zero;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders(layerMask))
			{
				float? t = overlapOnly ? c.Overlap(origin, radius) : c.Sweep(origin, radius, dir, distance);
				if (t == null)
					continue;
				hits.Add(new RaycastHit2D { collider = c, centroid = origin + dir * t.Value, distance = t.Value });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
