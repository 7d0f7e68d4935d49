/*
 * Hands all six platform-specific URL fields to Globals.OpenURL whenever OnPress is called with
 * true.
 */
using UnityEngine;

public class OnClickURLBasic: MonoBehaviour  
	{
	public string       AmazonURL;
	public string       GooglePlayURL;
	public string       iPhoneURL;
	public string       osxURL;
	public string       Win8URL;
	public string       DefaultURL;


	
	public void OnPress( bool isPressed )
		{
		// A false argument does nothing.
		if( isPressed == true )
			{
			Globals.OpenURL(AmazonURL, GooglePlayURL, iPhoneURL, osxURL, Win8URL, DefaultURL);
			}
		}


}
