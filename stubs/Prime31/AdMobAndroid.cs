// Stand-in for Prime31's AdMob Android plugin (AdMobAndroid, AdMobAndroidAd, AdMobAdPlacement). This is a stand-in,
// not Prime31 or AdMob: no ad is loaded or drawn. It records (host-only) whether a banner is shown and the
// interstitials displayed. A requested interstitial is ready at once; displaying it uses it up (as with AdMob, a new
// request is needed for the next one); displaying when none is ready shows nothing.
public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroid
{
	/// Host-only: the publisher id passed to init (null until init).
	public static string PublisherId;
	/// Host-only: a banner is on screen.
	public static bool BannerShown;
	/// Host-only: an interstitial was requested (and is loaded, not yet displayed).
	public static bool InterstitialRequested;
	/// Host-only: how many interstitials were displayed.
	public static int InterstitialsDisplayed;

	public static void init(string publisherId) { PublisherId = publisherId; }

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		BannerShown = true;
	}

	public static void destroyBanner()
	{
		BannerShown = false;
	}

	public static void requestInterstital(string interstitialUnitId)
	{
		InterstitialRequested = true;
	}

	public static bool isInterstitalReady() { return InterstitialRequested; }

	public static void displayInterstital()
	{
		if (!InterstitialRequested) return;
		InterstitialRequested = false;
		InterstitialsDisplayed++;
	}

	internal static void ResetStandIn()
	{
		PublisherId = null; BannerShown = false; InterstitialRequested = false; InterstitialsDisplayed = 0;
	}
}
