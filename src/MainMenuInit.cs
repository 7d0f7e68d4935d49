/*
 * Prepares the main menu. Start restores normal time scale, quality and orientation limits and
 * resets the stats. The first Update runs Init once, which starts billing, the review prompt,
 * analytics and ads, and writes fixed stat values. Escape quits on any frame.
 */
using UnityEngine;

public class MainMenuInit : MonoBehaviour {
	
	/// <summary>
	/// Set on the first Update so that Init runs only once, after this object's Start.
	/// </summary>
	bool initialized = false;
	public bool enableGameCenter = true;
	
	void OnApplicationPause(bool paused) {
		
		Object[] skinnedMeshes = Object.FindObjectsOfType(typeof(SkinnedMeshRenderer));

		foreach (SkinnedMeshRenderer skinnedMesh in skinnedMeshes) {
			
			// Skips destroyed renderers and renderers without a mesh, since every line below reads
			// the shared mesh.
			if (skinnedMesh == null || skinnedMesh.sharedMesh == null) continue;
			
			skinnedMesh.sharedMesh.vertices = skinnedMesh.sharedMesh.vertices;
			skinnedMesh.sharedMesh.colors = skinnedMesh.sharedMesh.colors;
			skinnedMesh.sharedMesh.colors32 = skinnedMesh.sharedMesh.colors32;
			skinnedMesh.sharedMesh.uv = skinnedMesh.sharedMesh.uv;
			
		}
		
	}
		
	public void Start() {
		
		Time.timeScale = 1;
		
		if(Globals.debug) {
			Debug.LogError("Debug mode is on! Turn debug off before submitting: Globals.cs");
		}
		
		ACPrefsManager.RefreshQuality();
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		AllStatsManager.Reset();
		
	}
	
	private void Init() {
		
		// A value of 0 makes OnClickGameCenter hide its button.
		PlayerPrefs.SetInt("enableGameCenter", 0);
					
		// Demo builds start no billing. Other builds use Amazon or Google billing according to the
		// store flag.
		if (!Globals.isDemoVersion){
			
			if(Globals.isAmazonVersion) {
				AmazonIAP.initiateItemDataRequest (Globals.GetSkus ());
			}
		
			else {
				GoogleIAB.init(Globals.androidDeveloperPortalPublicKey);
			}
		
		}

		EtceteraAndroid.askForReview( 3, 1, 1, "Please Review Our Game!", "Please let us know what you think of our game!", Globals.isAmazonVersion);			

		FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY", false, false, false );

		AdMobAndroid.init( "YOUR_ADMOB_PUBLISHER_ID" );
		AdMobAndroid.requestInterstital( "YOUR_ADMOB_INTERSTITIAL_ID" );
		
		// These rider and bike values are rewritten each time Init runs, replacing any saved ones.
		PlayerPrefs.SetInt("r_sta", 10); // Rider
		PlayerPrefs.SetInt("r_stu", 10);
		PlayerPrefs.SetInt("r_off", 2);
		PlayerPrefs.SetInt("r_def", 0);
		PlayerPrefs.SetInt("b_eng", 1); // Bike
		PlayerPrefs.SetInt("b_nit", 7);
		PlayerPrefs.SetInt("b_han", 10);
		PlayerPrefs.SetInt("b_exh", 10);
		PlayerPrefs.SetInt("b_tir", 10);
		
		// A saved level of 99 falls back to level 1. Demo builds below also force level 1 and set
		// every customisation key to 0.
		if(PlayerPrefs.GetInt("selectedLevel", 1) == 99) {
			PlayerPrefs.SetInt("selectedLevel", 1);
		}
		
		if (Globals.isDemoVersion){
			PlayerPrefs.SetInt("selectedLevel", 1);
			PlayerPrefs.SetInt("Hairdo", 0); // Available hair styles
			PlayerPrefs.SetInt("HelmetColor", 0); // Available helmet colors
			PlayerPrefs.SetInt("RiderColor", 0); // Available rider suit colors
			PlayerPrefs.SetInt("RiderSkin", 0); // Available rider body colors
			PlayerPrefs.SetInt("BikeSkin", 0); // Available bike colors
			PlayerPrefs.SetInt("PlayerWeapon", 0); // Available weapons
			PlayerPrefs.SetInt("BikeWeapon", 0); // Available weapons
		}

	}
	
	public void Update() {
		if( Input.GetKeyUp( "escape" ) ) Application.Quit();
		
		if (!initialized) {
			initialized = true;
			Init();
		}
		
	}
}
