/*
 * Creates a public two-player Photon room for the selected level, unless the name is already
 * listed. It then shows the waiting label.
 */
using UnityEngine;

public class PhotonCreateRoom : MonoBehaviour {
	
	public PhotonInit photonInit;
	public UIInput roomToCreateInput;
	
	public void OnClick() {
		
		string roomName = roomToCreateInput.value;
		// Prefixing the level number lets room lists filter by level; for example, level 2 and
		// "fast" give "2 - fast".
		roomName = PlayerPrefs.GetInt("selectedLevel", 1) + " - " + roomName;
		
		bool isNameFree = true;
		
		foreach(RoomInfo room in PhotonNetwork.GetRoomList()) {
			if(room.name == roomName) {
				isNameFree = false;
				break;
			}
		}

		if(isNameFree) {
			Constant.AmICreator = true;
			PhotonNetwork.CreateRoom(roomName, true, true, 2);
			photonInit.ShowRoomList(false, "Waiting For Opponent...");
		}
		
	}
}
