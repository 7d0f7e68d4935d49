/*
 * Hides itself on enable when purchases can't be restored; otherwise a click restores them through
 * Globals.
 */
using UnityEngine;

public class OnClickRestorePurchases : MonoBehaviour {
	
	public void OnEnable () {
		
		if(!Globals.CanRestorePurchases()) {
			gameObject.SetActive(false);
		}
		
	}
	
	public void OnClick() {
		Globals.RestorePurchases();
	}
	
}
