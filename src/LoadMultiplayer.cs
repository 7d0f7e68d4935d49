/*
 * Gates a menu button on the full version or the saved level. When unlocked, a click opens the
 * wifi lobby or the singleplayer screen, depending on the menu mode flag, and then hides the
 * current screen. Refresh runs on each enable, so the lock follows changes made while the button
 * was hidden.
 */
using UnityEngine;

public class LoadMultiplayer : MonoBehaviour {
	
	public GameObject currentObject,
		singleplayerScreen,
		multiplayerScreen,
		wifiLobbyScreen;
	
	public UILabel buttonLabel;
	public GameObject hoverText;
	public GameObject padlock;
	public UISprite background;
	
	private bool isClickable;
	
	public void OnEnable() {
		Refresh();
	}
	
	public void OnClick() {
		
		if(isClickable) {
			
			if(Constant.isMenuMultiplayer) {
				Constant.isMultiplayer = true;
				Constant.isThisBluetoothPlay = false;
				wifiLobbyScreen.SetActive(true);
			} else {
				Constant.isMultiplayer = false;
				singleplayerScreen.SetActive(true);
			}
			
			currentObject.SetActive(false);
		}
			
	}
	
	public void Refresh() {
		
		int selectedLevel = PlayerPrefs.GetInt("selectedLevel", 1);
		
		// The button is unlocked with the full version or a saved level below 3. A missing key
		// reads as 1, so it counts as unlocked; for example, level 3 without the full version
		// locks it.
		if(ACPrefsManager.GetFullVersion() || selectedLevel < 3) {
			isClickable = true;
			background.color = Color.white;
			hoverText.SetActive(false);
			padlock.SetActive(false);
		}
		else {
			isClickable = false;
			background.color = Color.gray;
			hoverText.SetActive(true);
			padlock.SetActive(true);
		}
		
	}
}
