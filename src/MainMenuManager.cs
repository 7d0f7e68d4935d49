/*
 * Caches the quality level names at start, lets three handlers set the quality level to a fixed
 * index, and logs every available index each frame.
 */
using UnityEngine;


public class MainMenuManager : MonoBehaviour {

	
	
	// Use this for initialization
	void Start () 
	{
		names = QualitySettings.names;
	}
	
	void OnPressedStart ()
	{}
	void OnPressedOptions ()
	{}
	void OnPressedGameCentre ()
	{}
	void OnPressedInventory ()
	{}
	void OnPressedPickHim ()
	{}
	void OnPressedNext ()
	{}
	void OnPressedPrevious ()
	{}
	void OnPressedMainMenu ()
	{}
	void OnPressedFaceBook ()
	{}
	void OnPressedGameHelp ()
	{}
	void OnPressedWebsite ()
	{}
	void OnPressedQuality ()
	{}
	void OnPressedTrailers ()
	{}
	void OnPressedCredits ()   
	{}
	 string[] names;
	 int i = 0;

	
	void OnPressedHigh ()          // high quality setting
	{
		i = 3;
		// Passing false defers expensive changes, such as anti-aliasing, when the level switches.
		QualitySettings.SetQualityLevel (i, false);
	}
	
	void OnPressMedium ()         // medium quality setting
		
	{
		i = 2;
		QualitySettings.SetQualityLevel (i, false);
	}
	
	void OnPressedLow ()          //low quality setting
	{
		i = 1;
		QualitySettings.SetQualityLevel (i, false);

	}
	void Update ()
	{
		Debug.Log ("Hello");
		// Reuses the shared field i as its counter, so i equals names.Length after each frame; it
		// relies on Start having filled names.
		for (i = 0; i < names.Length; i++) 
		{
			Debug.Log ("Available Quality Options Are " + i);
		}
	}
}
