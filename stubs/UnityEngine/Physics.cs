// Stand-in for Unity 4's Physics (UnityEngine): Raycast, IgnoreLayerCollision and the plain physics step.
// No collision response; gravity pulls only bodies on wheels. Each step moves non-kinematic bodies by their velocity
// and angular velocity (velocity damped by drag), holds grounded wheels' bodies up, level on the ground, then
// compares overlapping collider boxes with the last step's and sends OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay/Exit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		const float Gravity = -9.81f;

		static readonly bool[,] ignoredLayers = new bool[32, 32];

		class Pair { public Collider a, b; public bool trigger; }
		static Dictionary<long, Pair> lastPairs = new Dictionary<long, Pair>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
			{
				Debug.LogError("Layer numbers must be between 0 and 31");
				return;
			}
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		// Unity 4 raycasts hit triggers; a collider that holds the ray's origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 dir = direction.normalized;
			float best = float.PositiveInfinity;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				Box(c, out min, out max);
				float t; Vector3 n;
				if (!RayBox(origin, dir, min, max, out t, out n) || t < 0f || t > maxDistance || t >= best) continue;
				best = t; found = true;
				hitInfo.point = origin + dir * t; hitInfo.normal = n; hitInfo.distance = t; hitInfo.m_collider = c;
			}
			return found;
		}

		/// Host-only (not Unity's): forgets the ignored layer pairs and the last step's contacts.
		internal static void Reset()
		{
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			lastPairs.Clear();
		}

		// ---- the step, called by the core after each FixedUpdate ----
		internal static void Simulate(float dt)
		{
			var bodies = new List<Rigidbody>();
			var wheels = new List<WheelCollider>();
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go == null || !go.activeInHierarchy) continue;
				bodies.AddRange(go.GetComponents<Rigidbody>());
				foreach (WheelCollider w in go.GetComponents<WheelCollider>()) if (w.enabled) wheels.Add(w);
			}

			// A body on wheels falls until they meet the ground; the stand-in has nothing else to rest a body on.
			var wheeled = new HashSet<Rigidbody>();
			foreach (WheelCollider w in wheels) if (w.attachedRigidbody != null) wheeled.Add(w.attachedRigidbody);
			foreach (Rigidbody rb in bodies)
			{
				if (rb == null || rb.isKinematic) continue;
				if (wheeled.Contains(rb)) rb.velocity += new Vector3(0f, Gravity * dt, 0f);
				rb.velocity = rb.velocity * Mathf.Max(0f, 1f - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
				Vector3 w = rb.angularVelocity;
				float speed = w.magnitude;
				if (speed > 0f)
				{
					float half = speed * dt * 0.5f, s = (float)Math.Sin(half) / speed;
					rb.transform.rotation = new Quaternion(w.x * s, w.y * s, w.z * s, (float)Math.Cos(half)) * rb.transform.rotation;
				}
			}

			foreach (WheelCollider w in wheels) if (w != null) GroundWheel(w);
			Contacts();
		}

		static void GroundWheel(WheelCollider w)
		{
			w.m_grounded = false;
			Rigidbody body = w.attachedRigidbody;
			Vector3 origin = w.WorldCenter(), down = new Vector3(0f, -1f, 0f);
			float reach = w.suspensionDistance + w.radius;
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders())
			{
				if (c.isTrigger || SameBody(c, w, body) || Ignored(c, w)) continue;
				Vector3 min, max;
				Box(c, out min, out max);
				float t; Vector3 n;
				// A wheel sunk into a collider still finds its top face (t below zero), so it is lifted back out.
				// A top face more than the wheel's reach above it is a wall beside the wheel, not ground.
				if (!RayBox(origin, down, min, max, out t, out n) || t > reach || t < -reach || t >= best) continue;
				best = t;
				w.m_grounded = true;
				w.m_hit = new WheelHit { point = origin + down * t, normal = n, collider = c };
			}
			if (w.m_grounded && body != null && !body.isKinematic && best < reach)
			{
				body.transform.position += new Vector3(0f, reach - best, 0f);
				Vector3 v = body.velocity;
				if (v.y < 0f) body.velocity = new Vector3(v.x, 0f, v.z);
				// It rests level on its wheels: its up turns to the ground's normal, its heading kept.
				body.transform.rotation = Quaternion.FromToRotation(body.transform.up, w.m_hit.normal) * body.transform.rotation;
			}
		}

		internal static bool Sweep(Rigidbody body, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 dir = direction.normalized;
			List<Collider> all = Colliders();
			float best = float.PositiveInfinity;
			bool found = false;
			foreach (Collider mine in all)
			{
				if (mine.isTrigger || mine.attachedRigidbody != body) continue;
				Vector3 aMin, aMax;
				Box(mine, out aMin, out aMax);
				Vector3 ext = (aMax - aMin) * 0.5f, centre = (aMin + aMax) * 0.5f;
				foreach (Collider c in all)
				{
					if (c.isTrigger || c.attachedRigidbody == body || Ignored(c, mine)) continue;
					Vector3 min, max;
					Box(c, out min, out max);
					float t; Vector3 n;
					if (!RayBox(centre, dir, min - ext, max + ext, out t, out n) || t < 0f || t > maxDistance || t >= best) continue;
					best = t; found = true;
					Vector3 at = centre + dir * t;
					hitInfo.point = new Vector3(Math.Clamp(at.x, min.x, max.x), Math.Clamp(at.y, min.y, max.y), Math.Clamp(at.z, min.z, max.z));
					hitInfo.normal = n; hitInfo.distance = t; hitInfo.m_collider = c;
				}
			}
			return found;
		}

		// ---- contacts ----
		static void Contacts()
		{
			List<Collider> all = Colliders();
			var now = new Dictionary<long, Pair>();
			var order = new List<Pair>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null) continue;
					if (ra == rb || Ignored(a, b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// As in Unity, collision messages need a body that is not kinematic.
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					Vector3 aMin, aMax, bMin, bMax;
					Box(a, out aMin, out aMax);
					Box(b, out bMin, out bMax);
					if (aMin.x > bMax.x || bMin.x > aMax.x || aMin.y > bMax.y || bMin.y > aMax.y || aMin.z > bMax.z || bMin.z > aMax.z) continue;
					if (a.GetInstanceID() > b.GetInstanceID()) { Collider s = a; a = b; b = s; }
					var p = new Pair { a = a, b = b, trigger = trigger };
					long key = Key(a, b);
					now[key] = p;
					order.Add(p);
				}

			var gone = new List<Pair>();
			foreach (var kv in lastPairs)
				if (!now.ContainsKey(kv.Key)) gone.Add(kv.Value);
			Dictionary<long, Pair> before = lastPairs;
			lastPairs = now;

			foreach (Pair p in order)
			{
				bool stay = before.ContainsKey(Key(p.a, p.b));
				Notify(p, p.trigger ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : (stay ? "OnCollisionStay" : "OnCollisionEnter"), true);
			}
			foreach (Pair p in gone)
			{
				// As in Unity 4, a collider destroyed, disabled or deactivated sends no exit.
				if (!Live(p.a) || !Live(p.b)) continue;
				Notify(p, p.trigger ? "OnTriggerExit" : "OnCollisionExit", false);
			}
		}

		static void Notify(Pair p, string message, bool withContact)
		{
			object forA = p.b, forB = p.a;
			if (!p.trigger)
			{
				forA = MakeCollision(p.a, p.b, withContact);
				forB = MakeCollision(p.b, p.a, withContact);
			}
			Deliver(p.a, message, forA);
			Deliver(p.b, message, forB);
		}

		// To the collider's object and, when the collider is on a child, to its rigidbody's object.
		static void Deliver(Collider c, string message, object arg)
		{
			if (c == null) return;
			GameObject go = c.gameObject;
			Rigidbody rb = c.attachedRigidbody;
			if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != go && rb.gameObject != null) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// The collision as `self` sees it: the other collider, a contact at the middle of the overlap, the normal
		// along the axis of least penetration pointing from the other towards self.
		static Collision MakeCollision(Collider self, Collider other, bool withContact)
		{
			var col = new Collision { m_collider = other };
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			col.m_relativeVelocity = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero);
			if (!withContact) return col;
			Vector3 sMin, sMax, oMin, oMax;
			Box(self, out sMin, out sMax);
			Box(other, out oMin, out oMax);
			Vector3 lo = new Vector3(Math.Max(sMin.x, oMin.x), Math.Max(sMin.y, oMin.y), Math.Max(sMin.z, oMin.z));
			Vector3 hi = new Vector3(Math.Min(sMax.x, oMax.x), Math.Min(sMax.y, oMax.y), Math.Min(sMax.z, oMax.z));
			Vector3 overlap = hi - lo, delta = (sMin + sMax) * 0.5f - (oMin + oMax) * 0.5f;
			Vector3 normal;
			if (overlap.x <= overlap.y && overlap.x <= overlap.z) normal = new Vector3(delta.x >= 0f ? 1f : -1f, 0f, 0f);
			else if (overlap.y <= overlap.z) normal = new Vector3(0f, delta.y >= 0f ? 1f : -1f, 0f);
			else normal = new Vector3(0f, 0f, delta.z >= 0f ? 1f : -1f);
			col.m_contacts = new[] { new ContactPoint { m_point = (lo + hi) * 0.5f, m_normal = normal } };
			return col;
		}

		// ---- helpers ----
		static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

		static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		// Every enabled collider on an active object, wheels excluded (they touch the ground only through their ray).
		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go == null || !go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
					if (c.enabled && !(c is WheelCollider)) list.Add(c);
			}
			return list;
		}

		static bool Ignored(Collider a, Collider b)
		{
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return la >= 0 && la < 32 && lb >= 0 && lb < 32 && ignoredLayers[la, lb];
		}

		static bool SameBody(Collider c, Collider w, Rigidbody body)
		{
			return body != null ? c.attachedRigidbody == body : c.gameObject == w.gameObject;
		}

		static void Box(Collider c, out Vector3 min, out Vector3 max)
		{
			Vector3 centre = c.WorldCenter(), half = c.WorldSize() * 0.5f;
			min = centre - half;
			max = centre + half;
		}

		// Slab test. t is where the ray enters the box (below zero when the origin is inside); n is the entry face's normal.
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 n)
		{
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			n = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float oi = Get(o, axis), di = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
				if (Math.Abs(di) < 1e-9f)
				{
					if (oi < lo || oi > hi) { t = 0f; return false; }
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
				if (near > enter)
				{
					enter = near;
					n = Vector3.zero;
					if (axis == 0) n.x = di > 0f ? -1f : 1f;
					else if (axis == 1) n.y = di > 0f ? -1f : 1f;
					else n.z = di > 0f ? -1f : 1f;
				}
				if (far < exit) exit = far;
			}
			t = enter;
			return enter <= exit && exit >= 0f;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}
}
