// Host-only API of the engine stand-in. This is NOT part of Unity: it is the small surface the host program
// (examples/Host) and the tests use to do the engine's part: reset, build scenes, run frames, read records.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class UnityHost
	{
		/// Scene names by build index; index 0 is the first scene.
		public static List<string> SceneNames = new List<string>();
		/// Builds the scene with the given index from the game's objects (called inside a build batch).
		public static Action<int> SceneLoader;
		/// Exceptions thrown by the game's scripts (Unity logs them and goes on).
		public static List<string> Errors { get { return Engine.Errors; } }

		/// Clears the scene, time, quality level and the in-memory stores of the engine.
		public static void Reset()
		{
			Engine.Clear();
			Engine.Errors.Clear();
			Engine.frameCount = 0;
			Time.time = Time.fixedTime = Time.realtimeSinceStartup = Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Physics.Reset();
			Random.Reset();
			QualitySettings.SetQualityLevel(5);  // a launch starts at the project's default level
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Debug.Logs.Clear();
			Application.OpenedUrl = null;
			Application.QuitRequested = false;
		}

		/// Loads the scene at once (as Application.LoadLevel does at the end of a frame).
		public static void LoadScene(int index) { Engine.LoadNow(index); }

		/// Turns a built object into a prefab: out of the scene, no scripts run, Instantiate makes live copies.
		public static GameObject MakePrefab(GameObject go) { Engine.MakePrefab(go); return go; }

		public static void RunFrames(int frames, float dt = 1f / 60f)
		{
			for (int i = 0; i < frames; i++) Engine.Frame(dt);
		}

		/// Sends a message to every active script, as Unity does for OnApplicationPause and the like.
		public static void SendToAll(string message, object value)
		{
			foreach (GameObject go in Engine.Objects.ToArray()) go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		/// All live scene objects (active or not).
		public static IEnumerable<GameObject> Objects { get { return Engine.Objects.ToArray(); } }
	}
}
