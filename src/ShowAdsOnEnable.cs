/*
 * When enabled, waits 0.1 seconds and then requests ads, unless a banner ad is already showing.
 */
using UnityEngine;

public class ShowAdsOnEnable : MonoBehaviour
{
	public void OnEnable()
	{
		Invoke("ShowAds", 0.1f);
	}
	
	public void ShowAds()
	{
		if (!Globals.isShowingBannerAd)
			Globals.showAds();
	}
}
