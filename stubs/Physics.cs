// Stand-in for the Unity engine's physics, kept plain: box colliders as axis-aligned boxes,
// triggers and collisions reported to both sides, rigid bodies with velocity and gravity that rest
// on static colliders, and raycasts against solid boxes. No solver, no rotation of boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody> ();
					if (r)
						return r;
				}
				return null;
			}
		}

		/// <summary>
		/// The box is moved by the transform and scaled but not turned, so a rotated object keeps
		/// an unrotated box, while Unity's bounds enclose the rotated box.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale (size, new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z)));
				return new Bounds (transform.TransformPoint (center), sz);
			}
		}

		internal bool Live { get { return enabled && !destroyed && !gameObject.isPrefab && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public RigidbodyConstraints constraints;

		// A continuous force, applied at the centre (bodies don't turn here).
		public void AddForceAtPosition (Vector3 force, Vector3 position)
		{
			if (!isKinematic)
				velocity += force / mass * Time.fixedDeltaTime;
		}

		internal bool Frozen (RigidbodyConstraints c) { return (constraints & c) != 0; }
	}

	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit h;
			return Raycast (origin, direction, out h, maxDistance);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			return Raycast (origin, direction, out hit, float.PositiveInfinity);
		}

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance)
		{
			return Raycast (ray.origin, ray.direction, out hit, maxDistance);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit ();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Engine.colliders.ToArray ()) {
				// Triggers are never hit here, while Unity's raycasts hit triggers by default
				// through Physics.queriesHitTriggers.
				if (!c.Live || c.isTrigger)
					continue;
				Bounds b = c.bounds;
				if (b.Contains (origin))
					continue;
				float t;
				Vector3 n;
				if (Slab (origin, d, b, out t, out n) && t <= best) {
					best = t;
					found = true;
					hit.point = origin + d * t;
					hit.normal = n;
					hit.distance = t;
					hit.collider = c;
				}
			}
			return found;
		}

		static bool Slab (Vector3 o, Vector3 d, Bounds b, out float tNear, out Vector3 normal)
		{
			tNear = float.NegativeInfinity;
			float tFar = float.PositiveInfinity;
			normal = Vector3.zero;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-8f) {
					if (o [i] < min [i] || o [i] > max [i])
						return false;
					continue;
				}
				float t1 = (min [i] - o [i]) / d [i], t2 = (max [i] - o [i]) / d [i];
				float sign = -1;
				if (t1 > t2) {
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1;
				}
				if (t1 > tNear) {
					tNear = t1;
					normal = Vector3.zero;
					normal [i] = sign;
				}
				tFar = Math.Min (tFar, t2);
				if (tNear > tFar)
					return false;
			}
			return tNear >= 0;
		}

		/// <summary>One physics step: moves the bodies, rests them on solid colliders, reports contacts.</summary>
		internal static void Step (float dt)
		{
			List<Collider> all = new List<Collider> ();
			foreach (Collider c in Engine.colliders)
				if (c.Live)
					all.Add (c);
			HashSet<Rigidbody> moved = new HashSet<Rigidbody> ();
			foreach (Collider c in all) {
				Rigidbody rb = c.attachedRigidbody;
				if (rb == null || rb.isKinematic || !moved.Add (rb) || !rb.gameObject.activeInHierarchy)
					continue;
				if (rb.useGravity)
					rb.velocity += gravity * dt;
				Vector3 v = rb.velocity;
				if (rb.Frozen (RigidbodyConstraints.FreezePositionX)) v.x = 0;
				if (rb.Frozen (RigidbodyConstraints.FreezePositionY)) v.y = 0;
				if (rb.Frozen (RigidbodyConstraints.FreezePositionZ)) v.z = 0;
				rb.transform.position += v * dt;
				Vector3 w = rb.angularVelocity * Mathf.Rad2Deg * dt;
				if (rb.Frozen (RigidbodyConstraints.FreezeRotationX)) w.x = 0;
				if (rb.Frozen (RigidbodyConstraints.FreezeRotationY)) w.y = 0;
				if (rb.Frozen (RigidbodyConstraints.FreezeRotationZ)) w.z = 0;
				if (w.sqrMagnitude > 0)
					rb.transform.rotation = Quaternion.AngleAxis (w.magnitude, w) * rb.transform.rotation;
				Resolve (rb, all);
			}
			Report (all);
		}

		// Pushes a moving body out of the static solid boxes it entered, along the shallowest axis.
		static void Resolve (Rigidbody rb, List<Collider> all)
		{
			foreach (Collider mine in all) {
				if (mine.isTrigger || mine.attachedRigidbody != rb)
					continue;
				foreach (Collider other in all) {
					// Only colliders without a body push back, so two rigid bodies pass through
					// each other, unlike with Unity's solver.
					if (other.isTrigger || other.attachedRigidbody != null)
						continue;
					Bounds a = mine.bounds, b = other.bounds;
					if (!a.Intersects (b))
						continue;
					int axis = -1;
					float push = 0, least = float.MaxValue;
					for (int i = 0; i < 3; i++) {
						float up = b.max [i] - a.min [i], down = a.max [i] - b.min [i];
						float p = up < down ? up : -down;
						if (Math.Abs (p) < least) {
							least = Math.Abs (p);
							push = p;
							axis = i;
						}
					}
					Vector3 delta = Vector3.zero;
					delta [axis] = push;
					rb.transform.position += delta;
					Vector3 v = rb.velocity;
					if (v [axis] * push < 0)
						v [axis] = 0;
					rb.velocity = v;
				}
			}
		}

		static void Report (List<Collider> all)
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++) {
				Collider a = all [i];
				Rigidbody ra = a.attachedRigidbody;
				for (int j = i + 1; j < all.Count; j++) {
					Collider b = all [j];
					Rigidbody rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb))
						continue;
					Bounds ba = a.bounds, bb = b.bounds;
					// solid boxes touch when they meet within a small skin
					if (!a.isTrigger && !b.isTrigger) {
						ba.extents += new Vector3 (0.02f, 0.02f, 0.02f);
					}
					if (ba.Intersects (bb))
						now.Add ((a, b));
				}
			}
			foreach ((Collider a, Collider b) in now) {
				if (!a.Live || !b.Live)
					continue;
				bool first = !touching.Contains ((a, b));
				if (a.isTrigger || b.isTrigger) {
					string msg = first ? "OnTriggerEnter" : "OnTriggerStay";
					Tell (a, msg, b);
					Tell (b, msg, a);
				} else {
					bool dynamicA = a.attachedRigidbody != null && !a.attachedRigidbody.isKinematic;
					bool dynamicB = b.attachedRigidbody != null && !b.attachedRigidbody.isKinematic;
					if (!dynamicA && !dynamicB)
						continue;
					string msg = first ? "OnCollisionEnter" : "OnCollisionStay";
					Tell (a, msg, new Collision { collider = b });
					Tell (b, msg, new Collision { collider = a });
				}
			}
			// Pairs that stopped touching are dropped without OnTriggerExit or OnCollisionExit,
			// both of which Unity sends.
			touching = now;
		}

		// The message goes to the collider's object and, if another, to its body's object.
		static void Tell (Collider c, string message, object arg)
		{
			Engine.SendToObject (c.gameObject, message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb && rb.gameObject != c.gameObject)
				Engine.SendToObject (rb.gameObject, message, arg);
		}

		internal static void Forget () { touching.Clear (); }
	}
}
