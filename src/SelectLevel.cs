using UnityEngine;

/// <summary>
/// Lets the player go on to the chosen level only when it is unlocked.
/// </summary>
public class SelectLevel : MonoBehaviour
{
	// load the object that follows this one
	public GameObject currentObject;
	public GameObject nextObject;
	public UILabel buttonLabel;
	public GameObject hoverText;
	public GameObject padlock;

	private bool isClickable = false;
	
	public void OnEnable()
	{
		Refresh();
	}
	
	public void OnClick()
	{
		if (isClickable)
		{
			nextObject.SetActive(true);
			currentObject.SetActive(false);
			
			// show ads
			Globals.showAds();
		}
	}

	public void Refresh()
	{
		// only accessible if we are on first 2 levels
		int level = PlayerPrefs.GetInt("selectedLevel", 1);
		
		if (ACPrefsManager.GetFullVersion() || level < 3)
		{
			isClickable = true;
			hoverText.SetActive(false);
			padlock.SetActive(false);
		}
		else
		{
			isClickable = false;
			hoverText.SetActive(true);
			padlock.SetActive(true);
		}
	}
}
