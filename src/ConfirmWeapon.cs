/*
 * Gates the weapon screen's confirm button the same way as the skin screen. The full version or
 * enough score makes it clickable; otherwise a lock message names the rider or bike weapon still
 * missing. The biker model is shown on enable, and a successful click hides it together with this
 * screen.
 */
using UnityEngine;

public class ConfirmWeapon : MonoBehaviour
{
    public GameObject currentObject;
    public GameObject nextObject;
    public GameObject bikerObject;
    public GameObject[] effects;
   
	public UILabel buttonLabel;
	public UILabel specificLabel;
	
	private bool isClickable;
   
    public void OnEnable()
    {
        bikerObject.SetActive(true);
		Refresh();
    }

    public void OnClick()
    {
		if (isClickable)
		{
	        nextObject.SetActive(true);
	        currentObject.SetActive(false);
	        bikerObject.SetActive(false);
			Globals.showAds();
		}
    }
	
	public void Refresh ()
	{
		// Same test as ConfirmSkin but called with true; int.MaxValue stays out of the score
		// comparison and is shown as a full-version-only lock.
		int requiredScore = UnlockMap.GetRequiredScore (true);
		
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
				buttonLabel.text = "MUST BUY FULL VERSION TO UNLOCK\n" +
				             "Keep tapping                             for the next item!";
			}
			else
			{
				buttonLabel.text = "UNLOCK AT " + requiredScore + " POINTS\n" +
				             "Keep tapping                             for the next item!";
			}
			
			
			
			// The rider weapon is named first; if both are available, the label keeps its old
			// text.
			if (!PlayerSkinManager.IsPlayerWeaponAvailable())
			{
				specificLabel.text = "RIDER WEAPON";
			}
			else if (!PlayerSkinManager.IsBikeWeaponAvailable())
			{
				specificLabel.text = "BIKE WEAPON";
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
			this.gameObject.GetComponentInChildren<UISprite> ().color = Color.white;
		}
		else
		{
			this.gameObject.GetComponentInChildren<UISprite> ().color = Color.gray;
		}
	}
}
