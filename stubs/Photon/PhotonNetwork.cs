// Stand-in for Photon Unity Networking (PUN classic): PhotonNetwork, the local client (this game) of the
// in-process Photon server (PhotonServer). Calls answer at once; their callbacks arrive in a later frame (PhotonServer.Broadcast).
using UnityEngine;

public static class PhotonNetwork {
	static bool isConnected;
	static Room currentRoom;
	static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");

	/// <summary>Stored only: the second client is acted by the host.</summary>
	public static bool automaticallySyncScene { get; set; }

	public static bool connected { get { return isConnected; } }
	public static Room room { get { return currentRoom; } }

	/// <summary>Connects and joins the lobby.</summary>
	public static bool ConnectUsingSettings(string gameVersion) {
		if (isConnected) {
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected.");
			return false;
		}
		isConnected = true;
		return true;
	}

	/// <summary>Visible rooms on the server (snapshots); empty when not connected.</summary>
	public static RoomInfo[] GetRoomList() {
		if (!isConnected) return new RoomInfo[0];
		return PhotonServer.Rooms.FindAll(r => r.visible).ConvertAll(r => r.Snapshot()).ToArray();
	}

	/// <summary>Creates the room and joins it (OnCreatedRoom, OnJoinedRoom); fails when the name is taken.</summary>
	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers) {
		if (!isConnected || currentRoom != null) {
			Debug.LogError("CreateRoom() failed. Client is not connected or already in a room.");
			return false;
		}
		Room r = PhotonServer.Create(roomName, isVisible, isOpen, maxPlayers);
		if (r == null) return false;
		EnterRoom(r);
		PhotonServer.Broadcast("OnCreatedRoom", null);
		PhotonServer.Broadcast("OnJoinedRoom", null);
		return true;
	}

	/// <summary>Joins a room that exists, is open and not full (OnJoinedRoom); else fails.</summary>
	public static bool JoinRoom(string roomName) {
		if (!isConnected || currentRoom != null) {
			Debug.LogError("JoinRoom() failed. Client is not connected or already in a room.");
			return false;
		}
		Room r = PhotonServer.Find(roomName);
		if (!PhotonServer.CanJoin(r)) return false;
		EnterRoom(r);
		PhotonServer.Broadcast("OnJoinedRoom", null);
		return true;
	}

	public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

	/// <summary>Leaves the room and disconnects.</summary>
	public static void Disconnect() {
		if (!isConnected) return;
		LeaveCurrentRoom();
		isConnected = false;
	}

	static void EnterRoom(Room r) {
		currentRoom = r;
		PhotonServer.Join(r, localPlayer);
	}

	static void LeaveCurrentRoom() {
		Room r = currentRoom;
		currentRoom = null;
		PhotonServer.Leave(r, localPlayer);
	}

	internal static void ResetClient() {
		isConnected = false;
		currentRoom = null;
		automaticallySyncScene = false;
		localPlayer = new PhotonPlayer(true, -1, "");
	}
}
