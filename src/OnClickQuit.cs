/*
 * Quits on click. The button is hidden on iPhone, checked each physics step.
 */
using UnityEngine;

public class OnClickQuit : MonoBehaviour {
	
	public void OnClick() {
		Application.Quit();
	}
	
	public void FixedUpdate() {
		// Don't show quit on iPhone
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			gameObject.SetActive(false);
		}
	}
}
