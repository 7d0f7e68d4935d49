/*
 * Demo builds open a store page that Globals.OpenURL picks from the per-platform links. Other
 * builds buy the full version in-app through Amazon or Google billing when billing is supported.
 * FixedUpdate hides the button once the full version is owned.
 */
using UnityEngine;

public class OnClickBuyFullVersion : MonoBehaviour {

	public string AmazonURL;
	public string GooglePlayURL;
	public string iPhoneURL;
	public string osxURL;
	public string Win8URL;
	public string DefaultURL;
	
	private string productString = "rsf3fullversion";
	
	public void OnClick() {
		
		if(Globals.isDemoVersion){
			Globals.OpenURL(AmazonURL, GooglePlayURL, iPhoneURL, osxURL, Win8URL, DefaultURL);
		}
			
		else{
			
			Debug.Log("Clicked buy.");
		
			if(Globals.isAmazonVersion) {
				if((FindObjectOfType(typeof (ACAmazonIAPEventListener)) as ACAmazonIAPEventListener).isBillingSupported){
					AmazonIAP.initiatePurchaseRequest(Globals.GetSuffixedSku(productString));
				}
			} 

			else {
				if((FindObjectOfType(typeof(ACIABAndroidEventListener)) as ACIABAndroidEventListener).isBillingSupported){
					GoogleIAB.purchaseProduct(Globals.GetSuffixedSku(productString));
				}
			}
			
		}
		
	}
	
	public void FixedUpdate() {
		
		if(ACPrefsManager.GetFullVersion()) {
			gameObject.SetActive(false);
		}
	}
	
}
