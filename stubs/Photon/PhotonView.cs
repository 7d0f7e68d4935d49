// Stand-in for Photon Unity Networking (PUN classic): PhotonView and Photon.MonoBehaviour, for the
// in-process Photon server. RPC runs the [RPC] method on this view's GameObject at once and is recorded
// (SentRPCs) so the host can play it on the other side.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour {
	/// <summary>Host-only: one RPC sent by the local client.</summary>
	public class SentRPC {
		public int viewID;
		public string method;
		public object[] args;
		public override string ToString() { return method + "(" + string.Join(", ", Array.ConvertAll(args, a => "" + a)) + ") on view " + viewID; }
	}

	/// <summary>Host-only: every RPC the local client sent, oldest first.</summary>
	public static readonly List<SentRPC> SentRPCs = new List<SentRPC>();
	internal static int lastViewID;

	int id, idFor;
	bool mine = true;

	/// <summary>Assigned from a counter when the view is created (Awake) or first asked for; a copy made by Instantiate gets its own.</summary>
	public int viewID {
		get { EnsureID(); return id; }
		set { id = value; idFor = GetInstanceID(); }
	}

	/// <summary>True unless the host set it false (the view of the other player's rider). The setter is host-only.</summary>
	public bool isMine { get { return mine; } set { mine = value; } }

	void Awake() { EnsureID(); }

	void EnsureID() {
		if (id != 0 && idFor == GetInstanceID()) return;
		id = ++lastViewID;
		idFor = GetInstanceID();
	}

	/// <summary>Records the call and runs it here too (the target All includes this client).</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		if (parameters == null) parameters = new object[0];
		SentRPCs.Add(new SentRPC { viewID = viewID, method = methodName, args = parameters });
		ExecuteRPC(methodName, parameters);
	}

	/// <summary>Runs the [RPC] method of that name and matching parameters on every MonoBehaviour of this GameObject.</summary>
	internal void ExecuteRPC(string methodName, object[] parameters) {
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>()) {
			MethodInfo m = FindRPC(mb.GetType(), methodName, parameters);
			if (m == null) continue;
			found = true;
			try {
				m.Invoke(mb, parameters);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + parameters.Length);
	}

	static MethodInfo FindRPC(Type t, string methodName, object[] parameters) {
		for (; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name != methodName || !m.IsDefined(typeof(RPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != parameters.Length) continue;
				bool fits = true;
				for (int i = 0; i < ps.Length; i++) {
					object a = parameters[i];
					if (a == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(a)) { fits = false; break; }
				}
				if (fits) return m;
			}
		}
		return null;
	}
}

namespace Photon {
	/// <summary>A MonoBehaviour with the PhotonView of its GameObject.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		/// <summary>The PhotonView on this GameObject (null when it has none).</summary>
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
