// Stand-in for Photon Unity Networking (PUN classic), HOST-ONLY: the second client of the in-process
// Photon server (the other player), acted by the host. Nothing in the game calls this file.
public static class PhotonRemote {
	/// <summary>The other player (isLocal false).</summary>
	public static PhotonPlayer player = new PhotonPlayer(false, -1, "Opponent");

	/// <summary>The room the other player is in, or null.</summary>
	public static Room room;

	/// <summary>Creates a room as the second client and joins it; false when the name is taken or it is already in a room.</summary>
	public static bool CreateRoom(string roomName, bool isVisible = true, bool isOpen = true, int maxPlayers = 2) {
		if (room != null) return false;
		Room r = PhotonServer.Create(roomName, isVisible, isOpen, maxPlayers);
		if (r == null) return false;
		room = r;
		PhotonServer.Join(r, player);
		return true;
	}

	/// <summary>Joins a room that exists, is open and not full; the local client in it hears OnPhotonPlayerConnected(player).</summary>
	public static bool JoinRoom(string roomName) {
		if (room != null) return false;
		Room r = PhotonServer.Find(roomName);
		if (!PhotonServer.CanJoin(r)) return false;
		room = r;
		PhotonServer.Join(r, player);
		return true;
	}

	/// <summary>Leaves its room (removed when empty); the local client in it hears OnPhotonPlayerDisconnected(player).</summary>
	public static void LeaveRoom() {
		Room r = room;
		room = null;
		PhotonServer.Leave(r, player);
	}

	/// <summary>Delivers the other player's RPC while both players are in the same room: runs the [RPC] method on the
	/// view's GameObject's components. False when it does not reach this player.</summary>
	public static bool SendRPC(PhotonView view, string method, params object[] args) {
		if (room == null || room != PhotonNetwork.room) return false;
		view.ExecuteRPC(method, args ?? new object[0]);
		return true;
	}

	internal static void ResetClient() {
		room = null;
		player = new PhotonPlayer(false, -1, "Opponent");
	}
}
