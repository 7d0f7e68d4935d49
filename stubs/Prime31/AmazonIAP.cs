// Stand-in for Prime31's Amazon In-App Purchasing plugin (AmazonIAP, AmazonIAPManager, AmazonItem, AmazonReceipt).
// This is a stand-in, not Prime31 or the Amazon store: it answers unpaid, on the next frame. initiateItemDataRequest:
// the SDK is available (first time only) and every asked sku comes back as an item; initiatePurchaseUpdatesRequest:
// nothing owned, nothing revoked; initiatePurchaseRequest: recorded, never answered paid. Only test code can raise a
// paid answer, through the internal Raise* methods of AmazonIAPManager.
using System;
using System.Collections.Generic;
using Prime31;

public static class AmazonIAP
{
	/// Host-only: the skus of the last item data request (null until one).
	public static string[] LastItemDataSkus;
	/// Host-only: every sku a purchase was asked for, in order.
	public static List<string> PurchaseRequests = new List<string>();

	static bool sdkAnnounced;

	public static void initiateItemDataRequest(string[] items)
	{
		LastItemDataSkus = items;
		if (!sdkAnnounced)
		{
			sdkAnnounced = true;
			StandInDispatcher.Post(() => AmazonIAPManager.RaiseSdkAvailable(true));
		}
		var available = new List<AmazonItem>();
		foreach (string sku in items ?? new string[0]) available.Add(new AmazonItem { sku = sku });
		StandInDispatcher.Post(() => AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(), available));
	}

	public static void initiatePurchaseUpdatesRequest()
	{
		StandInDispatcher.Post(() => AmazonIAPManager.RaisePurchaseUpdatesRequestSuccessful(new List<string>(), new List<AmazonReceipt>()));
	}

	public static void initiatePurchaseRequest(string sku)
	{
		PurchaseRequests.Add(sku);
	}

	internal static void ResetStandIn()
	{
		LastItemDataSkus = null;
		PurchaseRequests.Clear();
		sdkAnnounced = false;
	}
}

public static class AmazonIAPManager
{
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;

	// Raise an event at once, as the store would. The stand-in itself raises only unpaid answers; the paid ones are
	// raised by test code alone (internal: Game.csproj lets only the test assembly see them).
	internal static void RaiseItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> availableItems) { StandInDispatcher.Raise(itemDataRequestFinishedEvent, unavailableSkus, availableItems); }
	internal static void RaisePurchaseSuccessful(AmazonReceipt receipt) { StandInDispatcher.Raise(purchaseSuccessfulEvent, receipt); }
	internal static void RaisePurchaseUpdatesRequestSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts) { StandInDispatcher.Raise(purchaseUpdatesRequestSuccessfulEvent, revokedSkus, receipts); }
	internal static void RaiseSdkAvailable(bool isTestMode) { StandInDispatcher.Raise(onSdkAvailableEvent, isTestMode); }

	internal static void ResetStandIn()
	{
		itemDataRequestFinishedEvent = null; purchaseSuccessfulEvent = null;
		purchaseUpdatesRequestSuccessfulEvent = null; onSdkAvailableEvent = null;
	}
}

public class AmazonItem
{
	public string sku;
	public string type;
	public string price;
	public string title;

	public override string ToString() { return "<AmazonItem> sku: " + sku + ", type: " + type + ", price: " + price + ", title: " + title; }
}

public class AmazonReceipt
{
	public string sku;
	public string type;
	public string token;

	public override string ToString() { return "<AmazonReceipt> sku: " + sku + ", type: " + type + ", token: " + token; }
}
