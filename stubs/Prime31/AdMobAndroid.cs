// Stand-in for Prime31's AdMob Android plugin (AdMobAndroid, AdMobAndroidAd, AdMobAdPlacement). This is a stand-in,
// not Prime31 or AdMob: no ad is loaded or drawn. It records (host-only) the banner shown or destroyed and the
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
	/// Host-only: type and placement of the last banner created.
	public static AdMobAndroidAd BannerType;
	public static AdMobAdPlacement BannerPlacement;
	/// Host-only: how many times createBanner and destroyBanner were called.
	public static int BannersCreated, BannersDestroyed;
	/// Host-only: an interstitial was requested (and is loaded, not yet displayed).
	public static bool InterstitialRequested;
	/// Host-only: the unit id of the last interstitial request.
	public static string InterstitialUnitId;
	/// Host-only: how many interstitials were displayed.
	public static int InterstitialsDisplayed;

	public static void init(string publisherId) { PublisherId = publisherId; }

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		BannerShown = true;
		BannerType = type;
		BannerPlacement = placement;
		BannersCreated++;
	}

	public static void destroyBanner()
	{
		BannerShown = false;
		BannersDestroyed++;
	}

	public static void requestInterstital(string interstitialUnitId)
	{
		InterstitialUnitId = interstitialUnitId;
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
		PublisherId = null; BannerShown = false; BannerType = default(AdMobAndroidAd); BannerPlacement = default(AdMobAdPlacement);
		BannersCreated = BannersDestroyed = 0; InterstitialRequested = false; InterstitialUnitId = null; InterstitialsDisplayed = 0;
	}
}
