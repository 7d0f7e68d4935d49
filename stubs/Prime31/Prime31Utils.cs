// Stand-in for Prime31's shared plugin code (Prime31.Utils, and the manager object that brings native answers
// back to Unity). This is a stand-in, not Prime31. Store answers are queued and raised on the next frame's Update
// by a plugin GameObject "prime31ManagerObject" (kept across scene loads), as the real plugins deliver native
// callbacks on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		/// Logs an object; lists and dictionaries are logged item by item.
		public static void logObject(object obj)
		{
			if (obj is IEnumerable items && !(obj is string))
			{
				var parts = new List<string>();
				foreach (object item in items) parts.Add(item == null ? "null" : item.ToString());
				Debug.Log("[" + string.Join(", ", parts) + "]");
			}
			else Debug.Log(obj);
		}
	}

	/// Delivers the stand-in stores' answers one frame later (internal; not part of Prime31's API).
	internal class StandInDispatcher : MonoBehaviour
	{
		static readonly Queue<Action> pending = new Queue<Action>();
		static StandInDispatcher instance;

		internal static void Post(Action answer)
		{
			pending.Enqueue(answer);
			if (instance == null || !Engine.Objects.Contains(instance.gameObject))
			{
				instance = new GameObject("prime31ManagerObject").AddComponent<StandInDispatcher>();
				DontDestroyOnLoad(instance.gameObject);
			}
		}

		internal static void Clear() { pending.Clear(); }

		void Update()
		{
			for (int n = pending.Count; n > 0 && pending.Count > 0; n--) pending.Dequeue()();
		}

		/// Raises an event: each handler is called, and an exception is logged as Unity does, not thrown.
		internal static void Raise(Delegate handlers, params object[] args)
		{
			if (handlers == null) return;
			foreach (Delegate handler in handlers.GetInvocationList())
			{
				try { handler.DynamicInvoke(args); }
				catch (TargetInvocationException e) { Engine.ReportException(e.InnerException ?? e); }
			}
		}
	}
}
