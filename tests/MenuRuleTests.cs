/*
 * Drives the menu through a Session's text commands and checks its unlock rules: which tracks and
 * skins free players may use, how store purchase and inventory events set the full version, what
 * each build flag changes, how customize indices wrap, and when the banner may show. Menu builds
 * every Session and, when asked, raises a purchase-succeeded event for the full-version product
 * before replaying the commands, so the first command already sees the full version. Tests that
 * change Globals or Application.platform put them back in finally blocks, so later tests start
 * from the default Android full build.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

/// The rules the menu jobs rest on: locks, wraps, index ranges, store answers, build variants, the held-back banner.
public class MenuRuleTests
{
	/// <summary>
	/// Builds a purchase record for the full-version product in the given state; Purchased grants
	/// the full version and Refunded, sent through an inventory answer, takes it back.
	/// </summary>
	static GooglePurchase FullVersion(GooglePurchase.GooglePurchaseState state)
	{
		return new GooglePurchase { productId = "rsf3fullversion", purchaseState = state };
	}

	/// <summary>
	/// The purchase event comes straight after the new Session and before any command, and each
	/// command's output is dropped; tests read state with their own show commands.
	/// </summary>
	static Session Menu(bool full, params string[] commands)
	{
		var s = new Session();
		if (full) GoogleIABManager.RaisePurchaseSucceeded(FullVersion(GooglePurchase.GooglePurchaseState.Purchased));
		foreach (string c in commands) s.Do(c);
		return s;
	}

	/// <summary>
	/// Two Next clicks from track 1 reach track 3. A free player sees the unlock text and, after
	/// Start, is still on the Track Screen. A full player sees neither.
	/// </summary>
	[Theory]
	[InlineData(2, false, true)]
	[InlineData(2, true, false)]
	public void TracksFrom3AreLockedForFreePlayers(int nextClicks, bool full, bool locked)
	{
		var s = Menu(full, "click Play Button");
		for (int i = 0; i < nextClicks; i++) s.Do("click Next Track Button");
		Assert.Equal(locked, s.Do("show").Contains("BUY FULL VERSION TO UNLOCK"));
		s.Do("click Start Button");
		Assert.Equal(locked, s.Do("show").Contains("screens: Track Screen"));
	}

	/// Bike 1 needs 1500 points, bike 3 the full version.
	[Theory]
	[InlineData(1, 1500, false, null)]
	[InlineData(3, 0, true, null)]
	public void SkinsUnlockByCareerScoreOrFullVersion(int bikeClicks, int score, bool full, string lockText)
	{
		// The score is set after the Customize screen opens, so the lock is judged at the bike
		// clicks. A null lockText means the skin must be open: there is no lock label and no Bike
		// Padlock, and Rider Next reaches the Weapons Screen.
		var s = Menu(full, "click Play Button", "click Start Button", "click Customize Button");
		ACPrefsManager.SetScore(score);
		for (int i = 0; i < bikeClicks; i++) s.Do("click Bike Button");
		string shown = s.Do("show");
		Assert.Equal(lockText != null, shown.Contains("Skin Lock Label: " + lockText));
		Assert.Equal(lockText != null, GameObject.Find("Bike Padlock") != null);
		s.Do("click Rider Next Button");
		Assert.Equal(lockText == null, s.Do("show").Contains("screens: Weapons Screen"));
	}

	/// <summary>
	/// Menu(true) first grants the full version through a purchase event. The inventory answer then
	/// carries the same product in the given state, and after reloading scene 0 the stored flag and
	/// the UNLOCK ALL text follow the inventory. A Refunded entry therefore undoes the earlier
	/// purchase.
	/// </summary>
	[Theory]
	[InlineData(GooglePurchase.GooglePurchaseState.Purchased, true)]
	[InlineData(GooglePurchase.GooglePurchaseState.Refunded, false)]
	public void InventoryDecidesTheFullVersion(GooglePurchase.GooglePurchaseState state, bool full)
	{
		var s = Menu(true, "frames 10");
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase> { FullVersion(state) }, new List<GoogleSkuInfo>());
		s.Do("load 0");
		s.Do("frames 1");
		Assert.Equal(full, ACPrefsManager.GetFullVersion());
		Assert.Equal(!full, s.Do("show").Contains("UNLOCK ALL"));
	}

	[Theory]
	[InlineData(true, 0)]
	public void FullScreenAdsOnlyForFreePlayers(bool full, int ads)
	{
		// Runs from launch to the race, answering an alert with Okay on the way; with the full
		// version the reported full-screen ad count must be 0.
		var s = Menu(full, "frames 2", "click Play Button", "alert Okay", "click Start Button", "click Race Button");
		Assert.Contains("full-screen ads shown: " + ads, s.Do("show"));
	}

	[Fact]
	public void NoPurchaseStartsWhenTheStoreHasNoBilling()
	{
		// After the billing-not-supported event, none of the Unlock, Store or Buy clicks may queue
		// a purchase request, and the full version stays off.
		var s = Menu(false, "frames 10");
		GoogleIABManager.RaiseBillingNotSupported("billing unavailable");
		s.Do("click Unlock Button");
		s.Do("click Store Button");
		s.Do("click Buy Button");
		Assert.Empty(GoogleIAB.PurchaseRequests);
		Assert.False(ACPrefsManager.GetFullVersion());
	}

	[Fact]
	public void TracksWrapToTheFirstButNotInTheDemo()
	{
		var s = Menu(false, "click Play Button");
		// Five Next clicks from #1 come round to #1 again.
		for (int i = 0; i < 5; i++) s.Do("click Next Track Button");
		Assert.Contains("Track Label: #1  CITY CIRCUIT", s.Do("show"));
		Globals.isDemoVersion = true;
		try
		{
			// A fresh Session under the demo flag must leave the Google public key unset and reset
			// a saved HelmetColor of 3 to 0 within two frames. Unlock reads BUY GAME and opens the
			// store page, and Next Track stays on #1 with a grey background.
			s = new Session();
			PlayerPrefs.SetInt("HelmetColor", 3);
			s.Do("frames 2");
			Assert.Null(GoogleIAB.PublicKey);
			Assert.Equal(0, PlayerPrefs.GetInt("HelmetColor"));
			Assert.Contains("Unlock Button Label: BUY GAME", s.Do("show"));
			s.Do("click Unlock Button");
			Assert.Contains("url: market://details?id=game.full", s.Do("show"));
			s.Do("click Play Button");
			s.Do("click Next Track Button");
			Assert.Contains("Track Label: #1  CITY CIRCUIT", s.Do("show"));
			Assert.Equal(Color.gray, GameObject.Find("Next Track Button Background").GetComponent<UISprite>().color);
		}
		finally { Globals.isDemoVersion = false; }
	}

	/// Hair 0..4 without a helmet, then helmets 1..6 without hair, then back to none.
	[Theory]
	[InlineData(5, 0, 1)]
	[InlineData(11, 0, 0)]
	public void HairAndHelmetFormOneCycle(int clicks, int hairdo, int helmet)
	{
		// Trace of the cycle: clicks 1 to 4 give hair 1 to 4, click 5 gives helmet 1 with hair 0,
		// clicks 6 to 10 reach helmet 6, and click 11 returns to hair 0 and helmet 0.
		var s = Menu(false, "click Play Button", "click Start Button", "click Customize Button");
		for (int i = 0; i < clicks; i++) s.Do("click Helmet Button");
		Assert.Equal(hairdo, PlayerPrefs.GetInt("Hairdo"));
		Assert.Equal(helmet, PlayerPrefs.GetInt("HelmetColor"));
	}

	[Theory]
	[InlineData("Gear Button", "RiderColor", 6, 0)]
	[InlineData("Rider Button", "RiderSkin", 4, 0)]
	[InlineData("Bike Button", "BikeSkin", 4, 0)]
	public void ColourRiderAndBikeWrap(string button, string key, int clicks, int index)
	{
		// After 6 colour clicks, 4 rider clicks and 4 bike clicks, each stored index is back at 0.
		var s = Menu(false, "click Play Button", "click Start Button", "click Customize Button");
		for (int i = 0; i < clicks; i++) s.Do("click " + button);
		Assert.Equal(index, PlayerPrefs.GetInt(key));
	}

	/// Rider weapons 0..4 and bike weapons 0..2, 0 being none.
	[Theory]
	[InlineData("Rider Weapon Button", "PlayerWeapon", 5, 0)]
	[InlineData("Bike Weapon Button", "BikeWeapon", 3, 0)]
	public void WeaponIndexRanges(string button, string key, int clicks, int index)
	{
		// Rider Next Button moves from Customize to the weapons screen. Five rider-weapon clicks
		// and three bike-weapon clicks each bring their index back to 0.
		var s = Menu(false, "click Play Button", "click Start Button", "click Customize Button", "click Rider Next Button");
		for (int i = 0; i < clicks; i++) s.Do("click " + button);
		Assert.Equal(index, PlayerPrefs.GetInt(key));
	}

	[Theory]
	[InlineData("alert cancel")]
	public void BannerIsHeldBackWhileAnAlertIsUp(string closeAlert)
	{
		// Half a second after Play the banner must still be hidden. It may show only once the
		// alert is closed with the given answer.
		var s = Menu(false, "click Play Button", "seconds 0.5");
		Assert.Contains("banner: hidden", s.Do("show"));
		s.Do(closeAlert);
		Assert.Contains("banner: shown", s.Do("show"));
	}

	[Fact]
	public void AmazonBuildUsesAmazonAndIPhoneHidesQuit()
	{
		// With the Amazon flag and the iPhone platform, ten frames after launch the Amazon item
		// data request has gone out, no Google key is set, and the first review request targets
		// the Amazon store.
		Globals.isAmazonVersion = true;
		Application.platform = RuntimePlatform.IPhonePlayer;
		try
		{
			var s = Menu(false, "frames 10");
			Assert.NotNull(AmazonIAP.LastItemDataSkus);
			Assert.Null(GoogleIAB.PublicKey);
			Assert.True(EtceteraAndroid.ReviewRequests[0].isAmazonAppStore);
			string shown = s.Do("show");
			Assert.DoesNotContain("WEBSITE", shown);
			Assert.DoesNotContain("QUIT", shown);
			// Unlock only queues the Amazon purchase; the full version turns on when the
			// purchase-successful event arrives, not before.
			s.Do("click Unlock Button");
			Assert.Equal(new[] { "rsf3fullversion" }, AmazonIAP.PurchaseRequests);
			Assert.False(ACPrefsManager.GetFullVersion());
			AmazonIAPManager.RaisePurchaseSuccessful(new AmazonReceipt { sku = "rsf3fullversion" });
			Assert.True(ACPrefsManager.GetFullVersion());
			// The Rate button opens the Amazon store link instead of the default one.
			s.Do("press Rate Button");
			Assert.Contains("url: amzn://apps/android?p=game", s.Do("show"));
		}
		finally { Globals.isAmazonVersion = false; Application.platform = RuntimePlatform.Android; }
	}
}
