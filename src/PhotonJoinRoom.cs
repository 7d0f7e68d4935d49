using UnityEngine;

/// <summary>
/// Joins the room chosen in the popup list after matching it against the current server list.
/// </summary>
public class PhotonJoinRoom : MonoBehaviour {
	
	public PhotonInit photonInit;
	public UIPopupList roomList;
	
	public void OnClick() {
		
		// Get the trimmed version of the selected room name, so that 
		// it can be joined.
		string selectedRoomValue = roomList.value;
		// Strips the status suffix added by PhotonRoomList to get back the room name the server
		// knows.
		selectedRoomValue = selectedRoomValue.Replace(" (Open)", "");
		selectedRoomValue = selectedRoomValue.Replace(" (Full)", "");
		
		// Join only if this value is in the list (avoid any unexpected errors based on the assumption that 
		// the PHOTON server list is up to date)
		// THIS EXPLICIT CHECK WILL HELP PEOPLE WHO JOIN BEFORE THEIR FRIENDS' JOIN, I.E.,
		// BOTH THE PEOPLE ARE ON THE SAME ROOM-LIST SCREEN
		selectedRoomValue = PlayerPrefs.GetInt("selectedLevel", 1) + " - " + selectedRoomValue;
		
		bool hasRoom = false;
		foreach(RoomInfo room in PhotonNetwork.GetRoomList()) {
			// Full rooms are skipped so a two-player room never gets a third.
			if(room.name.Equals(selectedRoomValue) && room.playerCount < 2) {
				
				hasRoom = true;
				break;
			}
		}
		
		if(hasRoom) {
			// Cleared so OnJoinedRoom treats this side as the joiner and loads the level.
			Constant.AmICreator = false;
			PhotonNetwork.JoinRoom(selectedRoomValue);
			photonInit.ShowRoomList(false, "Joined Room - Loading...");
		}
		
		
	}
}
