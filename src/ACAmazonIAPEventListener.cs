using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Amazon store twin of ACIABAndroidEventListener: billing counts as supported once the store
/// answers, owned purchases are then asked for, and the full version follows what the store
/// reports (bought unlocks it, revoked locks it again).
/// </summary>
public class ACAmazonIAPEventListener : MonoBehaviour
{
	public bool isBillingSupported;

	void OnEnable()
	{
		if (Globals.isAmazonVersion)
		{
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
		}
	}

	void OnDisable()
	{
		if (Globals.isAmazonVersion)
		{
			AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
		}
	}

	void itemDataRequestFinishedEvent(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
		Debug.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", available items: " + availableItems.Count);
		Prime31.Utils.logObject(unavailableSkus);
		Prime31.Utils.logObject(availableItems);
		
		// The store answered, so purchases can be made; ask which ones are already owned.
		isBillingSupported = true;
		AmazonIAP.initiatePurchaseUpdatesRequest();
	}

	void purchaseSuccessfulEvent(AmazonReceipt receipt)
	{
		Debug.Log("purchaseSuccessfulEvent: " + receipt.sku);
		
		if(receipt.sku == Globals.GetSuffixedSku("rsf3fullversion"))
		{
			ACPrefsManager.SetFullVersion(true);
		}
	}

	void purchaseUpdatesRequestSuccessfulEvent(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		Debug.Log("purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count + ", receipts: " + receipts.Count);
		
		foreach(AmazonReceipt receipt in receipts)
		{
			if(receipt.sku == Globals.GetSuffixedSku("rsf3fullversion"))
			{
				ACPrefsManager.SetFullVersion(true);
			}
		}
		
		// A revoked purchase locks it again.
		foreach(string sku in revokedSkus)
		{
			if(sku == Globals.GetSuffixedSku("rsf3fullversion"))
			{
				ACPrefsManager.SetFullVersion(false);
			}
		}
	}

	void onSdkAvailableEvent(bool isTestMode)
	{
		Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
		isBillingSupported = true;
	}
}
