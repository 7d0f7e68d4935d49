// Stand-in for Photon Unity Networking (PUN classic): PhotonTargets, PhotonPlayer, RoomInfo and Room,
// as held by the in-process Photon server (PhotonServer) of this stand-in.
using System.Collections.Generic;

/// <summary>Who receives a PhotonView.RPC.</summary>
public enum PhotonTargets { All }

/// <summary>A client in a room. ID is its actor number in the room (-1 outside a room).</summary>
public class PhotonPlayer {
	public readonly bool isLocal;
	public int ID { get; internal set; }
	public string name { get; set; }

	public PhotonPlayer(bool isLocal, int actorID, string name) {
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
	}

	public override string ToString() {
		return string.IsNullOrEmpty(name) ? "#" + ID.ToString("00") : "'" + name + "'";
	}
}

/// <summary>A room as listed in the lobby (GetRoomList returns snapshots).</summary>
public class RoomInfo {
	public string name { get; internal set; }
	public int playerCount { get; internal set; }
	public int maxPlayers { get; internal set; }
	public bool open { get; internal set; }
	public bool visible { get; internal set; }
}

/// <summary>A room on the server; the one PhotonNetwork.room returns while inside it.</summary>
public class Room : RoomInfo {
	/// <summary>Players in joining order; the first is the master client.</summary>
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int lastActorID;

	internal RoomInfo Snapshot() {
		return new RoomInfo { name = name, playerCount = playerCount, maxPlayers = maxPlayers, open = open, visible = visible };
	}
}
