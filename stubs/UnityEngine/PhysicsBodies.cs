// Stand-in for Unity 4's Rigidbody and colliders (UnityEngine): Rigidbody, Collider, BoxCollider, SphereCollider,
// WheelCollider. Plain state; Physics.Simulate (Physics.cs) moves the bodies and fills the wheels' ground hits.
// Colliders are axis-aligned boxes in world space that hold the collider's box as its object turns it.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }  // radians per second, world space
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public Vector3 centerOfMass { get; set; }
		public bool isKinematic { get; set; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// Changes the velocity at once; Force and Acceleration act over one fixed step.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / m); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / m; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		// Moves this body's colliders' boxes along direction; the nearest non-trigger collider of another body they meet.
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			return Physics.Sweep(this, direction, out hitInfo, maxDistance);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		[NonSerialized] PhysicMaterial m_instance;

		// As in Unity, reading material gives this collider its own copy of the shared material, named "<name> (Instance)".
		public PhysicMaterial material
		{
			get
			{
				if (m_instance == null || m_instance != sharedMaterial)
				{
					m_instance = new PhysicMaterial((sharedMaterial != null ? sharedMaterial.name : "Default") + " (Instance)");
					sharedMaterial = m_instance;
				}
				return m_instance;
			}
			set { m_instance = value; sharedMaterial = value; }
		}

		// The nearest Rigidbody on this object or above it.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.zero; } }
		internal Vector3 WorldCenter() { return transform.TransformPoint(LocalCenter); }
		internal virtual Vector3 WorldSize()
		{
			Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
			Vector3 x = transform.TransformDirection(new Vector3(s.x, 0f, 0f)), y = transform.TransformDirection(new Vector3(0f, s.y, 0f)), z = transform.TransformDirection(new Vector3(0f, 0f, s.z));
			return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 WorldSize()
		{
			Vector3 s = transform.lossyScale;
			float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Vector3(d, d, d);
		}
	}

	// Grounded when a ray straight down from its world centre meets a non-trigger collider of another body within
	// suspensionDistance + radius (set by Physics.Simulate each step).
	public class WheelCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float suspensionDistance { get; set; } = 0.3f;
		public JointSpring suspensionSpring { get; set; }
		public WheelFrictionCurve forwardFriction { get; set; }
		public WheelFrictionCurve sidewaysFriction { get; set; }

		[NonSerialized] internal bool m_grounded;
		[NonSerialized] internal WheelHit m_hit;

		public bool isGrounded { get { return m_grounded; } }
		public bool GetGroundHit(out WheelHit hit) { hit = m_grounded ? m_hit : default(WheelHit); return m_grounded; }

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 WorldSize() { float d = 2f * radius; return new Vector3(d, d, d); }
	}
}
