/*
 * Hides ads through Globals whenever the attached button is clicked.
 */
using UnityEngine;

public class HideAdsOnClick : MonoBehaviour
{
	public void OnClick ()
	{
		Globals.hideAds();
	}
}
