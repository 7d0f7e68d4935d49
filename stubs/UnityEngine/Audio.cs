// Stand-in for Unity 4's audio (UnityEngine): AudioSource, AudioClip, AudioListener. State only; nothing is heard.
// A source plays for its clip's length (real time, as audio ignores timeScale) unless it loops.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; } = 1f;

		/// Host-only (Unity makes clips from assets): a clip of the given length in seconds.
		public AudioClip() { }
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float pitch = 1f;

		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && clip != null && Time.realtimeSinceStartup - startedAt >= clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f))
					playing = false;
				return playing && clip != null;
			}
		}

		public void Play() { playing = clip != null; startedAt = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }

		// Unity starts a playOnAwake source when it becomes enabled and stops it when disabled.
		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { playing = false; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
