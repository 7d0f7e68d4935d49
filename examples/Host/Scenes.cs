// The scenes the game loads, put together from the game's own objects with placeholder art (no scene files).
// Index 0 is the NGUI menu, "Level N" is at index N (one per base level in LevelDetails.csv), then the scenes
// of classes from other versions, which only the host's load command opens. Install also names the game's layers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// The screens of the loaded scene, for `show`.
		public static readonly List<GameObject> Screens = new List<GameObject>();
		public static readonly string[] OtherVersionScenes = { "OnGUI Menu", "Quality Menu", "Other Pieces" };

		public static void Install()
		{
			var names = new List<string> { "Main Menu" };
			int levels = File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "LevelDetails.csv")).Skip(1)
				.Select(l => l.Split(',')).Where(f => f.Length > 1 && f[1].StartsWith("Level "))
				.Select(f => int.Parse(f[1].Substring(6))).DefaultIfEmpty(0).Max();
			for (int i = 1; i <= levels; i++) names.Add("Level " + i);
			names.AddRange(OtherVersionScenes);
			UnityHost.SceneNames = names;
			UnityHost.SceneLoader = Load;
			// The game's layers from 8 on (in Unity a project setting, not the engine's).
			string[] game = { "Player", "Computer", "Pedestrian", "Projectiles", "Waypoints", "Hidden", "HighQ", "MidQ" };
			for (int i = 0; i < game.Length; i++) LayerMask.LayerNames[8 + i] = game[i];
			// The levels host of every loading screen: LEVELS_HOST points it elsewhere (e.g. http://127.0.0.1:8000/levels/).
			LoadSelectedLevel.levelsHost = Environment.GetEnvironmentVariable("LEVELS_HOST") ?? LoadSelectedLevel.levelsHost;
		}

		static void Load(int index)
		{
			Screens.Clear();
			string name = UnityHost.SceneNames[index];
			if (index == 0) BuildMenu();
			else if (name.StartsWith("Level ")) { BuildRace(index); AddOnlinePieces(); }
			else BuildOtherVersion(name);
		}

		// ---- small helpers for putting objects together ----

		/// A new object under the parent (or at the root), with the given components.
		public static GameObject Make(string name, GameObject parent = null, params Type[] components)
		{
			var go = new GameObject(name, components);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// Adds a component and sets it up.
		public static T Add<T>(GameObject go, Action<T> setUp = null) where T : Component
		{
			T c = go.AddComponent<T>();
			setUp?.Invoke(c);
			return c;
		}

		/// A label object with a UILabel showing the text.
		public static UILabel Label(string name, GameObject parent, string text = "")
		{
			return Add<UILabel>(Make(name, parent), l => l.text = text);
		}

		/// A clickable NGUI object: a box collider for the camera's ray.
		public static GameObject ButtonObject(string name, GameObject parent)
		{
			GameObject go = Make(name, parent, typeof(BoxCollider));
			return go;
		}

		/// A screen: registered for `show`, hidden unless active.
		public static GameObject MenuScreen(string name, GameObject parent, bool active)
		{
			GameObject go = Make(name, parent);
			Screens.Add(go);
			if (!active) go.SetActive(false);
			return go;
		}
	}
}
