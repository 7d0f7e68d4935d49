/*
 * Starts a purchase of the configured product through Amazon or Google billing, only when billing
 * is supported. It then moves to the next screen either way.
 */
using UnityEngine;

public class OnClickBuy : MonoBehaviour {
	
	public GameObject currentObject, nextObject;
	public string productString;
	
	public void OnClick() {
		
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
		
		nextObject.SetActive(true);
		currentObject.SetActive(false);
	}
	
}
