// Stand-in for Unity 4's physics value types (UnityEngine): ForceMode, RaycastHit, ContactPoint, Collision,
// WheelHit, WheelFrictionCurve, JointSpring and PhysicMaterial. They only carry values; Physics.cs fills them.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		internal Collider m_collider;

		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
		// As in Unity: the transform of the rigidbody hit, or of the collider when it has none.
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null) return body.transform;
				return m_collider != null ? m_collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_point, m_normal;
		public Vector3 point { get { return m_point; } }
		// Points away from the other collider, towards this one.
		public Vector3 normal { get { return m_normal; } }
	}

	// What OnCollisionEnter/Stay/Exit receives: the other collider and its body, seen from the receiver.
	public class Collision
	{
		internal Collider m_collider;
		internal Vector3 m_relativeVelocity;
		internal ContactPoint[] m_contacts = new ContactPoint[0];

		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { Rigidbody b = rigidbody; return b != null ? b.gameObject : (m_collider != null ? m_collider.gameObject : null); } }
		public ContactPoint[] contacts { get { return m_contacts; } }
		public Vector3 relativeVelocity { get { return m_relativeVelocity; } }
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}
}
