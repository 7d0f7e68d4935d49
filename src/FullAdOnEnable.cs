/*
 * On enable, shows ads and, without the full version, also a fullscreen ad.
 */
using UnityEngine;

public class FullAdOnEnable : MonoBehaviour 
{
	public void OnEnable()
	{
		Globals.showAds ();
		
		if (!ACPrefsManager.GetFullVersion())
		{
			Globals.showFullScreenAd();
		}
	}
}
