// Stand-in for Photon Unity Networking (PUN classic): the in-process Photon server. It holds the rooms
// (name, visible, open, max players, players) that the local client (PhotonNetwork) and the host-acted
// second client (PhotonRemote) create, join and leave. Callbacks go to every MonoBehaviour of the scene on the
// frame after the one they were sent in, from the handler object "PhotonMono" (kept across scene loads), as the
// server's answers arrive later.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonServer {
	/// <summary>Host-only: the rooms on the server, in creation order.</summary>
	public static readonly List<Room> Rooms = new List<Room>();

	/// <summary>Host-only: forgets all rooms, disconnects both clients and clears the recorded RPCs.</summary>
	public static void Reset() {
		Rooms.Clear();
		PhotonHandler.pending.Clear();
		PhotonNetwork.ResetClient();
		PhotonRemote.ResetClient();
		PhotonView.SentRPCs.Clear();
		PhotonView.lastViewID = 0;
	}

	internal static Room Find(string name) {
		foreach (Room r in Rooms)
			if (r.name == name) return r;
		return null;
	}

	/// <summary>Creates a room unless one has that name; returns null when it exists.</summary>
	internal static Room Create(string name, bool isVisible, bool isOpen, int maxPlayers) {
		if (Find(name) != null) return null;
		Room r = new Room { name = name, visible = isVisible, open = isOpen, maxPlayers = maxPlayers };
		Rooms.Add(r);
		return r;
	}

	/// <summary>True when the room can take one more player (open and not full; 0 max players means no limit).</summary>
	internal static bool CanJoin(Room r) {
		return r != null && r.open && (r.maxPlayers <= 0 || r.playerCount < r.maxPlayers);
	}

	/// <summary>Adds the player (new actor number); the local client hears OnPhotonPlayerConnected when it is another's arrival in its room.</summary>
	internal static void Join(Room r, PhotonPlayer p) {
		p.ID = ++r.lastActorID;
		r.players.Add(p);
		r.playerCount = r.players.Count;
		if (!p.isLocal && PhotonNetwork.room == r)
			Broadcast("OnPhotonPlayerConnected", p);
	}

	/// <summary>Removes the player; an empty room is removed from the server.</summary>
	internal static void Leave(Room r, PhotonPlayer p) {
		if (r == null || !r.players.Remove(p)) return;
		r.playerCount = r.players.Count;
		if (r.players.Count == 0) Rooms.Remove(r);
		p.ID = -1;
	}

	/// <summary>Sends a PUN callback to every MonoBehaviour of the active scene objects, on the next frame.</summary>
	internal static void Broadcast(string callback, object arg) {
		int due = Time.frameCount + 2;
		PhotonHandler.pending.Enqueue(() => {
			if (Time.frameCount < due) return false;
			foreach (GameObject go in new List<GameObject>(Engine.Objects)) {
				if (go == null || !go.activeInHierarchy) continue;
				go.SendMessage(callback, arg, SendMessageOptions.DontRequireReceiver);
			}
			return true;
		});
		if (PhotonHandler.instance == null) {
			PhotonHandler.instance = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
			Object.DontDestroyOnLoad(PhotonHandler.instance.gameObject);
		}
	}
}

/// <summary>Delivers the server's callbacks in its Update, in order, a frame after the one they were sent in.</summary>
public class PhotonHandler : MonoBehaviour {
	internal static readonly Queue<System.Func<bool>> pending = new Queue<System.Func<bool>>();
	internal static PhotonHandler instance;

	void Update() {
		while (pending.Count > 0 && pending.Peek()()) pending.Dequeue();
	}
}
