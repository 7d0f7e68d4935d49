using UnityEngine;

/// <summary>
/// This Class holds general non-varying information that needs only to be accessed once in a while. 
/// </summary>
public class Globals 
{
	//PUBLIC VARIABLES
	public static bool isAmazonVersion = false;
	public static bool isDemoVersion = false;
	public static bool disableHighestQuality = false;
	public static bool debug = false;
	
	//Ads specific variables
	public static bool useAdMob = true;
	public static bool initialisedAdMob = false;
	
	public static string androidDeveloperPortalPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
	public static string topBannerAd = "Race Stunt Fight 2 Android";
	public static string fullScreenAd = "Race Stunt Fight 2 Android Full";
	
	//Popup specific variables
	public static bool isShowingPopup = false;
	public static bool isWaitingForPopup = false;
	
	//General non-varying
	public static bool isShowingBannerAd = false;
	
	public static string[] GetSkus()
	{
		string[] skus = new string[]{
			"rsf3fullversion"
		};
		
		return skus;
	}
	
	public static string GetSuffixedSku(string sku)
	{
		return sku;
	}
	
	/// <summary>
	/// Scale relative to a 960x640 reference, using the smaller axis; 1920x1080 gives min(2.0,
	/// 1.6875) = 1.6875.
	/// </summary>
	public static float getResolutionMultiplier(){
		float widthScale = Screen.width/960f;
		float heightScale = Screen.height/640f;
		return widthScale<heightScale ? widthScale : heightScale;
	}
	
	public static bool CanRestorePurchases()
	{
		return false;
	}
	
	public static void RestorePurchases()
	{
		
	}
	
	public static void OpenURL(string AmazonURL, string GooglePlayURL, string iPhoneURL, string osxURL, string Win8URL, string DefaultURL)
	{
		// DefaultURL is only used when the store URL chosen by isAmazonVersion is empty; the
		// iPhone, OSX and Win8 URLs are never used here.
		string targetURL = DefaultURL;
		if(isAmazonVersion)
		{
			targetURL = AmazonURL;
		}
		else
		{
			targetURL = GooglePlayURL;
		}
		
		if(targetURL != null && targetURL != string.Empty)
		{
			Application.OpenURL(targetURL);
		}
		else if(DefaultURL != null && DefaultURL != string.Empty)
		{
			Application.OpenURL(DefaultURL);
		}
	}
	
	public static bool ShowTutorial(string key, string title, string message, bool forceShow = false)
	{
		// Returns whether an alert was shown now; the key is set to 1 so each tutorial shows once
		// unless forced. An alert still open keeps isShowingPopup set until it closes.
		bool shown = false;
		if(PlayerPrefs.GetInt(key, 0) == 0 || forceShow)
		{
			EtceteraAndroid.showAlert(title, message, "Okay");
			isShowingPopup = true;
			shown = true;
			PlayerPrefs.SetInt(key, 1);
		}
		
		return shown;
	}
	
	/// <summary>
	/// Must be called when the alert closes, or a banner deferred by showAds is never created.
	/// </summary>
	public static void NotifyPopupFinished()
	{
		isShowingPopup = false;
		if(isWaitingForPopup)
		{
			isWaitingForPopup = false;
			showAds();
		}
	}
	
	public static void showAds()
	{
		// The flag is set before the popup check, so a deferred banner already counts as showing.
		isShowingBannerAd = true;
		
		if(isShowingPopup)
		{
			// The banner is deferred while an alert is up and created by NotifyPopupFinished.
			isWaitingForPopup = true;
			return;
		}
		
		AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
	}
	
	public static void hideAds()
	{
		isShowingBannerAd = false;
		// A banner deferred until an alert closes is no longer wanted.
		isWaitingForPopup = false;
		
		AdMobAndroid.destroyBanner();
	}
	
	public static void showFullScreenAd()
	{
		// The display call is made whether or not the interstitial is ready; readiness is only
		// logged.
		Debug.Log("We are trying to display an Interstitial Ad: " + AdMobAndroid.isInterstitalReady());
		AdMobAndroid.displayInterstital();
	}
}
