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
			AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
		}
	}

	void OnDisable()
	{
		if (Globals.isAmazonVersion)
		{
			AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
		}
	}

	void itemDataRequestFailedEvent()
	{
		Debug.Log("itemDataRequestFailedEvent");
		isBillingSupported = false;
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

	void purchaseFailedEvent(string reason)
	{
		Debug.Log("purchaseFailedEvent: " + reason);
	}

	void purchaseSuccessfulEvent(AmazonReceipt receipt)
	{
		Debug.Log("purchaseSuccessfulEvent: " + receipt.sku);
		
		if(receipt.sku == Globals.GetSuffixedSku("rsf3fullversion"))
		{
			ACPrefsManager.SetFullVersion(true);
		}
	}

	void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log("purchaseUpdatesRequestFailedEvent");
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

	void onGetUserIdResponseEvent(string userId)
	{
		Debug.Log("onGetUserIdResponseEvent: " + userId);
	}
}
