// Stand-in for Unity's physics: axis-aligned boxes (BoxCollider center/size times scale), Raycast/Linecast/
// OverlapSphere with layer masks, a Rigidbody that moves by velocity and gravity and comes to rest on top of a
// solid box, and OnTriggerEnter/Exit and OnCollisionEnter for overlapping pairs. No rotation dynamics,
// friction or bounce. It runs on Host.PhysicsStep.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotation = 112 }

	public abstract class Collider : Component
	{
		static Collider() { Physics.Hook(); }

		public bool enabled = true;
		public bool isTrigger;

		internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// World box: min and max corners.
		internal abstract void GetBox(out Vector3 min, out Vector3 max);

		internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }

		internal static Vector3 LossyScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void GetBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = LossyScale(transform);
			Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			Vector3 h = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f;
			min = c - h;
			max = c + h;
		}
	}

	public class Rigidbody : Component
	{
		static Rigidbody() { Physics.Hook(); }

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// Rotation is not simulated: the torque is only kept.
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		const float Gravity = -9.81f;
		static bool hooked;
		// Pairs that overlapped at the last step.
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Hook()
		{
			if (hooked) return;
			hooked = true;
			Host.PhysicsStep += Step;
			Host.Resetting += () => touching.Clear();
		}

		static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (var c in Host.Live<Collider>()) if (c.Live) list.Add(c);
			return list;
		}

		static void Step(float dt)
		{
			// As Unity's fixed step: nothing moves or touches while time is stopped (timeScale 0).
			if (dt <= 0) return;
			var colliders = LiveColliders();
			int n = colliders.Count;
			var min = new Vector3[n];
			var max = new Vector3[n];
			var body = new Rigidbody[n];
			for (int i = 0; i < n; i++) { colliders[i].GetBox(out min[i], out max[i]); body[i] = colliders[i].attachedRigidbody; }
			foreach (var rb in Host.Live<Rigidbody>())
			{
				if (!rb.gameObject.activeInHierarchy) continue;
				if (rb.useGravity) rb.velocity += new Vector3(0, Gravity * dt, 0);
				rb.transform.position += rb.velocity * dt;
				if (rb.velocity.y <= 0) Land(rb, colliders, body, min, max, dt);
			}
			for (int i = 0; i < n; i++) if (body[i] != null) colliders[i].GetBox(out min[i], out max[i]);
			// Overlapping pairs (touching counts) with at least one rigidbody, not of the same body.
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					if (ReferenceEquals(body[i], body[j])) continue;
					if (min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y
						&& min[i].z <= max[j].z && min[j].z <= max[i].z) now.Add((colliders[i], colliders[j]));
				}
			var events = new List<Action>();
			foreach (var p in now)
				if (!touching.Contains(p))
				{
					if (p.Item1.isTrigger || p.Item2.isTrigger)
					{
						events.Add(() => { Tell(p.Item1, "OnTriggerEnter", p.Item2); Tell(p.Item2, "OnTriggerEnter", p.Item1); });
					}
					else events.Add(() => { Tell(p.Item1, "OnCollisionEnter", Hit(p.Item2)); Tell(p.Item2, "OnCollisionEnter", Hit(p.Item1)); });
				}
			var live = new HashSet<Collider>(colliders);
			// no exit for a collider that was disabled or destroyed (as in Unity)
			foreach (var p in touching)
				if (!now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger) && live.Contains(p.Item1) && live.Contains(p.Item2))
					events.Add(() => { Tell(p.Item1, "OnTriggerExit", p.Item2); Tell(p.Item2, "OnTriggerExit", p.Item1); });
			touching.Clear();
			touching.UnionWith(now);
			foreach (var e in events) e();
		}

		// Puts a falling body on top of a solid box that its solid boxes went into from above this step.
		// min/max: the boxes before this step (fresh for other bodies, which may have moved).
		static void Land(Rigidbody rb, List<Collider> colliders, Rigidbody[] body, Vector3[] min, Vector3[] max, float dt)
		{
			float fall = -rb.velocity.y * dt;
			float lift = 0;
			for (int i = 0; i < colliders.Count; i++)
			{
				if (colliders[i].isTrigger || !ReferenceEquals(body[i], rb)) continue;
				colliders[i].GetBox(out Vector3 ownMin, out Vector3 ownMax);
				for (int j = 0; j < colliders.Count; j++)
				{
					if (colliders[j].isTrigger || ReferenceEquals(body[j], rb)) continue;
					Vector3 lo = min[j], hi = max[j];
					if (body[j] != null) colliders[j].GetBox(out lo, out hi);
					if (ownMin.x >= hi.x || lo.x >= ownMax.x || ownMin.z > hi.z || lo.z > ownMax.z) continue;
					// bottom below the top now, and at or above it before the move
					if (ownMin.y < hi.y && ownMin.y + fall >= hi.y - 1e-4f) lift = Math.Max(lift, hi.y - ownMin.y);
				}
			}
			if (lift > 0)
			{
				rb.transform.position += new Vector3(0, lift, 0);
				rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
			}
		}

		static Collision Hit(Collider other)
		{
			return new Collision { contacts = new[] { new ContactPoint { otherCollider = other } } };
		}

		static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

		// Unity sends the message to the collider's object and to its rigidbody's object.
		static void Tell(Collider c, string message, object arg)
		{
			if (c == null) return;
			Host.Send(c.gameObject, message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) Host.Send(rb.gameObject, message, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (var c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.GetBox(out Vector3 min, out Vector3 max);
				// slab test; a ray starting inside a box does not hit it (as in Unity)
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z;
					float v = k == 0 ? d.x : k == 1 ? d.y : d.z;
					float lo = k == 0 ? min.x : k == 1 ? min.y : min.z;
					float hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
					if (v == 0) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (miss || enter > exit || enter < 0 || enter > best) continue;
				best = enter;
				hitInfo = new RaycastHit { point = origin + d * enter, collider = c };
			}
			return hitInfo.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			return Linecast(start, end, out RaycastHit hit, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var found = new List<Collider>();
			foreach (var c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.GetBox(out Vector3 min, out Vector3 max);
				Vector3 near = Min(Max(position, min), max);
				if (Vector3.Distance(near, position) <= radius) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
