using UnityEngine;

/// <summary>
/// Connects to Photon for the online lobby; whichever side sees the second player arrive starts the
/// shared level.
/// </summary>
public class PhotonInit : MonoBehaviour {
	
	public GameObject[] hideObjects;
	public GameObject labelObject;
	
	public void OnEnable () {
		
		// Lets the level loaded by one side be followed by the other side in the room.
		PhotonNetwork.automaticallySyncScene = true;
		
		if(!PhotonNetwork.connected)
			PhotonNetwork.ConnectUsingSettings("1.0");
		
		// Shows the room controls and hides the status label.
		ShowRoomList(true);
		
	}	
	
	public void OnCreatedRoom() {
		Constant.AmICreator = true;
	}
	
	public void OnJoinedRoom() {
		
		// If OnCreatedRoom() was called, then AmICreator
		// is already true. Otherwise the user joined
		// someone else's room.
		
		if(!Constant.AmICreator) {
			Debug.Log("Joined Successfully");
			
			// We load the level from the second player side
			bool requires_download;
			PhotonNetwork.LoadLevel(LevelMap.GetLoadingLevelName(out requires_download));
		}
		
	}
	
	public void OnPhotonPlayerConnected(PhotonPlayer player) {
		
		Debug.Log("OnPhotonPlayerConnected: " + player);
		
		// We load the level from the first player side
		bool requires_download;
		PhotonNetwork.LoadLevel(LevelMap.GetLoadingLevelName(out requires_download));
		
	}

	/// <summary>
	/// Shows the room controls when val is true; otherwise hides them and shows label in the status
	/// text.
	/// </summary>
	public void ShowRoomList(bool val, string label = "") {		
		
		foreach(GameObject go in hideObjects) {
			go.SetActive(val);
		}
		
		labelObject.SetActive(!val);
		
		if(!val) {
			labelObject.GetComponentInChildren<UILabel>().text = label;
		}
	}

	
}
