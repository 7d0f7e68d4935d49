/*
 * Leaves by disconnecting from Photon entirely, not just from the room.
 */
using UnityEngine;

public class PhotonLeaveRoom : MonoBehaviour {

	public void OnClick() {
		PhotonNetwork.Disconnect();
	}
}
