// Stand-in for Unity 4's legacy animation (UnityEngine): Animation, AnimationState, AnimationClip, WrapMode.
// Nothing is posed: states only keep their time, which advances with Time.time while they play (worked out when read).
// A clip the Animation lacks is made on demand as a blank placeholder of one second.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public float length { get; private set; } = 1f;
		public WrapMode wrapMode;

		public AnimationClip() { }
		/// Host-only: a clip with a name and a length in seconds.
		public AnimationClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public sealed class AnimationState
	{
		internal float m_time, synced, stopAt = -1f;
		internal bool m_enabled;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed = 1f;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }

		// Brings time up to Time.time: a Once/Clamp state stops and rewinds at its end; a faded-out one stops.
		internal void Sync()
		{
			float now = Time.time;
			if (m_enabled) m_time += (now - synced) * speed;
			synced = now;
			if (!m_enabled) return;
			bool once = wrapMode == WrapMode.Once || wrapMode == WrapMode.Default;
			if ((stopAt >= 0f && now >= stopAt) || (once && speed > 0f && m_time >= length) || (once && speed < 0f && m_time <= 0f))
				Stop();
		}
		internal void Start() { Sync(); m_enabled = true; stopAt = -1f; }
		internal void Stop() { m_enabled = false; m_time = 0f; stopAt = -1f; synced = Time.time; }

		public bool enabled { get { Sync(); return m_enabled; } set { Sync(); if (value) Start(); else m_enabled = false; } }
		public float time { get { Sync(); return m_time; } set { Sync(); m_time = value; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }

		/// Unity's AnimationState is a TrackedReference that tests as a bool.
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		WrapMode m_wrapMode;
		// Clips by state name (copied by Instantiate); the states themselves are made per Animation when first needed.
		List<string> clipNames = new List<string>();
		List<AnimationClip> clipList = new List<AnimationClip>();
		[NonSerialized] List<AnimationState> states;

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					if (clip != null && !clipList.Contains(clip)) { clipNames.Insert(0, clip.name); clipList.Insert(0, clip); }
					for (int i = 0; i < clipList.Count; i++) states.Add(NewState(clipNames[i], clipList[i]));
				}
				return states;
			}
		}

		AnimationState NewState(string name, AnimationClip c)
		{
			return new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : m_wrapMode, synced = Time.time };
		}

		AnimationState Get(string name)
		{
			foreach (AnimationState s in States) if (s.name == name) return s;
			AddClip(new AnimationClip(name), name);
			return States[States.Count - 1];
		}

		public AnimationState this[string name] { get { return Get(name); } }
		public AnimationClip GetClip(string name) { return Get(name).clip; }

		public void AddClip(AnimationClip c, string newName)
		{
			List<AnimationState> list = States;
			clipNames.Add(newName);
			clipList.Add(c);
			list.Add(NewState(newName, c));
		}

		public bool isPlaying { get { foreach (AnimationState s in States) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { return Get(name).enabled; }

		public bool Play()
		{
			if (clip == null) return false;
			if (!clipList.Contains(clip)) AddClip(clip, clip.name);
			return Play(clip.name);
		}
		public bool Play(string name)
		{
			AnimationState target = Get(name);
			foreach (AnimationState s in States) if (s != target) { s.Sync(); s.Stop(); }
			target.Start();
			return true;
		}

		/// The others fade out over fadeLength and then stop.
		public void CrossFade(string name, float fadeLength = 0.3f)
		{
			AnimationState target = Get(name);
			foreach (AnimationState s in States)
				if (s != target && s.enabled && s.stopAt < 0f) s.stopAt = Time.time + fadeLength;
			target.Start();
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		void OnEnable() { if (playAutomatically && clip != null) Play(); }
	}
}
