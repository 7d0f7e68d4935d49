/*
 * Sets wifi multiplayer mode and clears the bluetooth flag, then swaps the current screen for the
 * wifi lobby.
 */
using UnityEngine;

public class LoadMultiplayerWifi : MonoBehaviour {
	
	public GameObject currentObject, wifiLobbyScreen;
	
	public void OnClick() {
		
		Constant.isMultiplayer = true;
		Constant.isThisBluetoothPlay = false;
		wifiLobbyScreen.SetActive(true);
		currentObject.SetActive(false);	
	}
}
