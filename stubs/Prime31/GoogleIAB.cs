// Stand-in for Prime31's Google In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// This is a stand-in, not Prime31 or Google Play: the store answers unpaid, on the next frame. init: billing is
// supported; queryInventory: no purchase is owned; purchaseProduct: the purchase fails. Only test code can raise a
// paid answer, through the internal Raise* methods of GoogleIABManager.
using System;
using System.Collections.Generic;
using Prime31;

public static class GoogleIAB
{
	/// Host-only: the key passed to init (null until init).
	public static string PublicKey;
	/// Host-only: every sku purchaseProduct was asked for, in order.
	public static List<string> PurchaseRequests = new List<string>();

	public static void init(string publicKey)
	{
		PublicKey = publicKey;
		StandInDispatcher.Post(() => GoogleIABManager.RaiseBillingSupported());
	}

	public static void queryInventory(string[] skus)
	{
		var purchases = new List<GooglePurchase>();
		var infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus ?? new string[0]) infos.Add(new GoogleSkuInfo { productId = sku });
		StandInDispatcher.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos));
	}

	public static void purchaseProduct(string sku)
	{
		PurchaseRequests.Add(sku);
		StandInDispatcher.Post(() => GoogleIABManager.RaisePurchaseFailed("User canceled (stand-in store answers unpaid): " + sku));
	}

	internal static void ResetStandIn()
	{
		PublicKey = null;
		PurchaseRequests.Clear();
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// Raise an event at once, as the store would. The stand-in itself raises only unpaid answers; the paid ones are
	// raised by test code alone (internal: Game.csproj lets only the test assembly see them).
	internal static void RaiseBillingSupported() { StandInDispatcher.Raise(billingSupportedEvent); }
	internal static void RaiseBillingNotSupported(string error) { StandInDispatcher.Raise(billingNotSupportedEvent, error); }
	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { StandInDispatcher.Raise(queryInventorySucceededEvent, purchases, skus); }
	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) { StandInDispatcher.Raise(purchaseSucceededEvent, purchase); }
	internal static void RaisePurchaseFailed(string error) { StandInDispatcher.Raise(purchaseFailedEvent, error); }

	internal static void ResetStandIn()
	{
		billingSupportedEvent = null; billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null; queryInventoryFailedEvent = null;
		purchaseCompleteAwaitingVerificationEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
	}
}

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Refunded }

	public string orderId;
	public string productId;
	public GooglePurchaseState purchaseState;

	public override string ToString()
	{
		return "<GooglePurchase> orderId: " + orderId + ", productId: " + productId + ", purchaseState: " + purchaseState;
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;

	public override string ToString() { return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price; }
}
