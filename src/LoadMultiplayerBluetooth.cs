/*
 * Sets bluetooth multiplayer mode, then swaps the current screen for the bluetooth lobby.
 */
using UnityEngine;

public class LoadMultiplayerBluetooth : MonoBehaviour {
	
	public GameObject currentObject, bluetoothLobbyScreen;
	
	public void OnClick() {
		
		Constant.isMultiplayer = true;
		Constant.isThisBluetoothPlay = true;
		bluetoothLobbyScreen.SetActive(true);
		currentObject.SetActive(false);	
	}
}
