/*
 * Hides the button when enableGameCenter is 0, which MainMenuInit sets; clicking does nothing.
 */
using UnityEngine;

public class OnClickGameCenter : MonoBehaviour {
	
	public void OnClick() {
	}
	
	public void FixedUpdate() {
		if(PlayerPrefs.GetInt("enableGameCenter", 1) == 0) {
			gameObject.SetActive(false);
		}
	}
}
