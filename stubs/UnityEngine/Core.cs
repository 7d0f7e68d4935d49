// Stand-in for Unity 4's object model (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject,
// Time and the yield instructions. Plain and deterministic; the frame loop itself is in CoreEngine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
		public override int GetHashCode() { return id; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}

	public class Component : Object
	{
		internal GameObject m_go;
		internal bool awoken;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public bool CompareTag(string t) { return m_go.CompareTag(t); }

		public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public Component GetComponent(string type) { return m_go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return m_go.GetComponentInParent<T>(); }

		public void SendMessage(string method) { m_go.SendMessage(method); }
		public void SendMessage(string method, object value) { m_go.SendMessage(method, value); }
		public void SendMessage(string method, SendMessageOptions options) { m_go.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { m_go.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.SendMessageUpwards(method, value, options); }
		public void BroadcastMessage(string method) { m_go.BroadcastMessage(method); }
		public void BroadcastMessage(string method, object value) { m_go.BroadcastMessage(method, value); }
		public void BroadcastMessage(string method, SendMessageOptions options) { m_go.BroadcastMessage(method, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { m_go.BroadcastMessage(method, value, options); }

		public Rigidbody rigidbody { get { return m_go.rigidbody; } }
		public Collider collider { get { return m_go.collider; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public Animation animation { get { return m_go.animation; } }
		public Camera camera { get { return m_go.camera; } }
		public Light light { get { return m_go.light; } }
		public AudioSource audio { get { return m_go.audio; } }
		public GUIText guiText { get { return m_go.guiText; } }
		public GUITexture guiTexture { get { return m_go.guiTexture; } }
		public ParticleSystem particleSystem { get { return m_go.particleSystem; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; Engine.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public bool useGUILayout = true;

		public void Invoke(string method, float time) { Engine.AddInvoke(this, method, time, -1f); }
		public void InvokeRepeating(string method, float time, float repeatRate) { Engine.AddInvoke(this, method, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string method) { Engine.CancelInvoke(this, method); }
		public bool IsInvoking(string method) { return Engine.IsInvoking(this, method); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string method) { return Engine.StartCoroutine(this, method, null, false); }
		public Coroutine StartCoroutine(string method, object value) { return Engine.StartCoroutine(this, method, value, true); }
		public void StopCoroutine(string method) { Engine.StopCoroutines(this, method); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}
}
