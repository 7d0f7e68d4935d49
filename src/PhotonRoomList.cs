using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rebuilds the popup every frame from the open rooms on the current track.
/// </summary>
public class PhotonRoomList : MonoBehaviour {

	public UIPopupList roomList;
	
	public void Update () {
		
		string currentLevel = PlayerPrefs.GetInt("selectedLevel", 1) + " - ";
		
		List<string> rooms = new List<string>();
		
		foreach(RoomInfo room in PhotonNetwork.GetRoomList()) {
			
			if(!room.name.StartsWith(currentLevel))
				continue;
			
			// Remove the level info
			string roomWithStatus = room.name.Replace(currentLevel, "");
			
			// Only open rooms are listed; full ones are dropped.
			if(room.playerCount < 2)
				roomWithStatus += " (Open)";
			else 
				continue;
						
			rooms.Add(roomWithStatus);
		}
		
		if(rooms.Count == 0) {
			// Placeholder so the popup never has an empty list.
			rooms.Add("No Rooms Available");
		}
		
		
		roomList.items = rooms;
		
		// Initialize the value in case it was empty and
		// now some rooms became available
		if(!rooms.Contains(roomList.value)) {
			roomList.value = rooms[0];
		}
    }
}
