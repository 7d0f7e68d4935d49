// Stand-in for Unity 4's input (UnityEngine): Input, KeyCode, Touch, TouchPhase. The host sets the state; the
// down/up edges of buttons, keys and mouse buttons last one frame (cleared by the engine at the end of the frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static Touch[] m_touches = new Touch[0];

		// Buttons, keys and mouse buttons share one table under prefixed names.
		static void Set(string id, bool pressed)
		{
			if (pressed && held.Add(id)) down.Add(id);
			if (!pressed && held.Remove(id)) up.Add(id);
		}
		static string Key(string name) { return "key:" + name.ToLowerInvariant(); }
		static string Key(KeyCode k)
		{
			switch (k)
			{
				case KeyCode.Escape: return Key("escape");
				case KeyCode.Space: return Key("space");
				case KeyCode.Return: return Key("return");
				case KeyCode.Backspace: return Key("backspace");
				case KeyCode.Tab: return Key("tab");
				case KeyCode.UpArrow: return Key("up");
				case KeyCode.DownArrow: return Key("down");
				case KeyCode.LeftArrow: return Key("left");
				case KeyCode.RightArrow: return Key("right");
			}
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return Key(((int)(k - KeyCode.Alpha0)).ToString());
			return Key(k.ToString());
		}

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
		/// Settable by the host (read-only in Unity). Screen pixels, origin bottom-left.
		public static Vector3 mousePosition { get; set; }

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
			acceleration = Vector3.zero; mousePosition = Vector3.zero;
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}
}
