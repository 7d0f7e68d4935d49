/*
 * Gates the skin screen's confirm button on the full version or on reaching an unlock score.
 * Refresh sets clickability, fills a lock message naming the first item group still unavailable,
 * and toggles the effects and the sprite tint together. OnClick switches to the next screen only
 * when Refresh found the button clickable. OnEnable resets weapon choices before refreshing.
 */
using UnityEngine;

public class ConfirmSkin : MonoBehaviour
{
    public GameObject currentObject;
    public GameObject nextObject;
    public GameObject[] effects;
	
	public UILabel buttonLabel;
	public UILabel specificLabel;
	
	private bool isClickable;
	
	public void OnEnable ()
	{
		PlayerSkinManager.ResetWeapons();
		Refresh();
	}
	
    public void OnClick()
    {
		if (isClickable)
		{
	        nextObject.SetActive(true);
	        currentObject.SetActive(false);
			Globals.showAds();
		}
    }

	public void Refresh ()
	{
		int requiredScore = UnlockMap.GetRequiredScore (false);
		
		// The full version unlocks regardless of score; int.MaxValue is kept out of the score
		// comparison and shown as a full-version-only lock.
		if (ACPrefsManager.GetFullVersion() || requiredScore != int.MaxValue && requiredScore <= ACPrefsManager.GetScore ())
		{
			isClickable = true;
			
			buttonLabel.gameObject.SetActive (false);
			specificLabel.gameObject.SetActive (false);
			
			foreach (GameObject obj in effects)
			{
				obj.SetActive(false);
			}
		}
		else
		{
			isClickable = false;
			
			if (requiredScore == int.MaxValue)
			{
				buttonLabel.text = "MUST BUY FULL VERSION TO UNLOCK THIS ITEM\n" +
				             "Keep tapping                             for the next item!";				
			}
			else
			{
				buttonLabel.text = "UNLOCK AT " + requiredScore + " POINTS\n" +
				             "Keep tapping                             for the next item!";
			}
						
			// The checks run in order and only the first missing group is named; if every check
			// passes, the label keeps its previous text.
			if (!PlayerSkinManager.IsHairdoAvailable() || !PlayerSkinManager.IsHelmetColorAvailable())
			{
				specificLabel.text = "BRAIN BUCKET";
			}
			else if (!PlayerSkinManager.IsRiderColorAvailable())
			{
				specificLabel.text = "CHANGE GEAR";
			}
			else if (!PlayerSkinManager.IsRiderSkinAvailable())
			{
				specificLabel.text = "CHANGE RIDER";
			}
			else if (!PlayerSkinManager.IsBikeSkinAvailable())
			{
				specificLabel.text = "CHANGE BIKE";
			}
			
			buttonLabel.gameObject.SetActive (true);
			specificLabel.gameObject.SetActive (true);
			
			foreach (GameObject obj in effects)
			{
				obj.SetActive(true);
			}
		}	
		
		if (isClickable)
		{
			// Tints only the first UISprite found on this object or its children.
			this.gameObject.GetComponentInChildren<UISprite> ().color = Color.white;
		}
		else
		{
			this.gameObject.GetComponentInChildren<UISprite> ().color = Color.gray;
		}	
	}
}
