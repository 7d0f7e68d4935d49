// Stand-in for Unity 4's input (UnityEngine): Input, KeyCode, Touch, TouchPhase. The host sets the state; the
// down/up edges of buttons and keys last one frame (cleared by the engine at the end of the frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		R = 114,
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static Touch[] m_touches = new Touch[0];

		// Buttons and keys share one table under prefixed names.
		static void Set(string id, bool pressed)
		{
			if (pressed && held.Add(id)) down.Add(id);
			if (!pressed && held.Remove(id)) up.Add(id);
		}
		static string Key(string name) { return "key:" + name.ToLowerInvariant(); }
		static string Key(KeyCode k) { return Key(k.ToString()); }

		// A button held under the axis's name reads 1, as Unity's button axes (e.g. Fire1) do.
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : GetButton(axisName) ? 1f : 0f; }
		public static bool GetButton(string buttonName) { return held.Contains("button:" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains("button:" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains("button:" + buttonName); }
		public static bool GetKey(string name) { return held.Contains(Key(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(Key(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(Key(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(Key(key)); }

		public static Touch GetTouch(int index) { return m_touches[index]; }
		public static int touchCount { get { return m_touches.Length; } }

		/// Settable by the host (read-only in Unity).
		public static Vector3 acceleration { get; set; }

		// ---- host-only ----
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetButton(string buttonName, bool pressed) { Set("button:" + buttonName, pressed); }
		public static void SetKey(string name, bool pressed) { Set(Key(name), pressed); }
		public static void SetTouches(params Touch[] touches) { m_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }
		/// Host-only: forgets all input state.
		public static void Clear()
		{
			axes.Clear(); held.Clear(); down.Clear(); up.Clear();
			m_touches = new Touch[0];
			acceleration = Vector3.zero;
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}
}
