// Stand-in for Unity 4's static services (UnityEngine): PlayerPrefs (in memory), Debug (logs kept for the host),
// Application (scene loading through the engine; URL and quit recorded), RuntimePlatform, Screen, QualitySettings,
// LayerMask (a layer name table: Unity's built-in names; the host sets the game's, a project setting in Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return store.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteAll() { store.Clear(); }

		/// Host-only: the stored keys.
		public static IEnumerable<string> Keys { get { return new List<string>(store.Keys); } }
	}

	public static class Debug
	{
		/// Host-only: every message logged, as "Log: ...", "Warning: ..." or "Error: ...".
		public static List<string> Logs = new List<string>();

		static void Write(string kind, object message)
		{
			string line = kind + ": " + (message == null ? "Null" : message.ToString());
			Logs.Add(line);
		}
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		/// Settable by the host (read-only in Unity).
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		/// Host-only: the last URL the game opened.
		public static string OpenedUrl;
		/// Host-only: set when the game asked to quit.
		public static bool QuitRequested;

		/// The scene is replaced at the end of the frame.
		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(-1, name); }
		public static float GetStreamProgressForLevel(int levelIndex) { return Engine.CanBuild(levelIndex) ? 1f : 0f; }
		public static float GetStreamProgressForLevel(string levelName) { return Engine.CanBuild(levelName) ? 1f : 0f; }
		public static void OpenURL(string url) { OpenedUrl = url; }
		public static void Quit() { QuitRequested = true; }
	}

	public static class Screen
	{
		/// Settable by the host (read-only in Unity).
		public static int width { get; set; } = 1280;
		/// Settable by the host (read-only in Unity).
		public static int height { get; set; } = 720;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
	}

	public static class QualitySettings
	{
		static int level = 5;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, 5); }
	}

	public struct LayerMask
	{
		/// Host-only: layer names by number. Unity's built-in ones; the game's own (from 8) are a project setting, set by the host.
		public static string[] LayerNames = MakeNames();
		static string[] MakeNames()
		{
			var n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			return n;
		}

		public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(LayerNames, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? LayerNames[layer] ?? "" : ""; }
	}
}
