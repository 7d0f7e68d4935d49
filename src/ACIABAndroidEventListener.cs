/*
 * Listens for Google in-app billing events while enabled and records the full-version purchase
 * state through ACPrefsManager. OnEnable and OnDisable add and remove the same handlers, but only
 * when Globals.isAmazonVersion is false. Once billing is reported as supported, an inventory query
 * for the SKUs from Globals runs shortly after. Its result, or a successful purchase, sets or
 * clears the full version. Other events are only logged.
 */
using UnityEngine;

public class ACIABAndroidEventListener : MonoBehaviour
{
	public bool isBillingSupported;

	void OnEnable()
	{
		if (!Globals.isAmazonVersion)
		{
			// Listen to all events for illustration purposes
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		}
	}

	void OnDisable()
	{
		if (!Globals.isAmazonVersion)
		{
			// Remove all event handlers
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		}
	}

	void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
		isBillingSupported = true;
		// Invoke finds the method by name, so renaming ourQuery would stop the inventory query.
		Invoke("ourQuery", 0.02f);
	}

	void ourQuery() 
	{
		string[] skus = Globals.GetSkus();
		GoogleIAB.queryInventory(skus);
	}

	void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
		// Only this flag changes; no query is made.
		isBillingSupported = false;
	}

	void queryInventorySucceededEvent(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> skus)
	{
		Debug.Log("queryInventorySucceededEvent");
		Prime31.Utils.logObject(purchases);
		Prime31.Utils.logObject(skus);
		
		foreach(GooglePurchase purchase in purchases)
		{
			// Only purchases of the suffixed full-version SKU count. Purchased grants the full
			// version, Refunded revokes it, and any other state leaves it unchanged.
			if(purchase.productId == Globals.GetSuffixedSku("rsf3fullversion"))
			{
				if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
				{
					ACPrefsManager.SetFullVersion(true);
				}
				else if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Refunded)
				{
					ACPrefsManager.SetFullVersion(false);
				}
			}
		}
	}


	void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
	}

	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}

	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		
		string prefix = purchase.productId;
		
		// A completed purchase of the same suffixed SKU grants the full version at once, without
		// waiting for a later inventory query.
		if(prefix == Globals.GetSuffixedSku("rsf3fullversion"))
		{
			ACPrefsManager.SetFullVersion(true);
		}
	}

	void purchaseFailedEvent(string error)
	{
		Debug.Log("purchaseFailedEvent: " + error);
	}

	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}

	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
	}
}
