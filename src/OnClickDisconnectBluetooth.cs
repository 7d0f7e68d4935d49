/*
 * Only logs a disconnect message when clicked.
 */
using UnityEngine;

public class OnClickDisconnectBluetooth : MonoBehaviour {
	
	public void OnClick() {
		Debug.Log("Disconnected from bluetooth");
	}
}
