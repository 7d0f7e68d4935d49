/*
 * A click steps the skin selection by this button's deltas, then refreshes the bike description,
 * confirm button and padlock. Update checks every frame whether the button can be clicked, and it
 * re-tints the sprite and rechecks the padlock only when that changes. The demo version greys the
 * button and ignores clicks.
 */
using UnityEngine;

public class SelectSkin : MonoBehaviour
{
	public int brainBucketChange = 0;
	public int colorChange = 0;
	public int riderChange = 0;
	public int bikeChange = 0;

	public ConfirmSkin confirmSkin;
	
	bool lockFound;
	PadlockToggle padlock;
	bool isClickable = false;

	public void OnEnable()
	{
		if (Globals.isDemoVersion)
			gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
		confirmSkin.Refresh();

		// The padlock child is looked up once, on the first enable.
		if (!lockFound)
		{
			padlock = gameObject.GetComponentInChildren<PadlockToggle>();
			lockFound = true;
		}
		padlock.CheckLock();
	}
	
	public void OnClick()
	{
		if (!Globals.isDemoVersion && isClickable)
		{
			PlayerSkinManager.ChangeSkin(brainBucketChange, colorChange, riderChange, bikeChange);
			BikeDescriptionManager descriptionManager = gameObject.GetComponent<BikeDescriptionManager>();
			if (descriptionManager != null)
				descriptionManager.Refresh();
			confirmSkin.Refresh();
			padlock.CheckLock();
		}
	}
	
	public void Update()
	{
		bool wasClickable = isClickable;
		isClickable = true;
		
		// A category whose change is 1 is skipped, so a forward button stays clickable on a locked
		// item and lets the player step past it. Any other button needs the current item in that
		// category to be unlocked.
		if (brainBucketChange != 1)
			isClickable &= PlayerSkinManager.IsHairdoAvailable() && PlayerSkinManager.IsHelmetColorAvailable();
		if (colorChange != 1)
			isClickable &= PlayerSkinManager.IsRiderColorAvailable();
		if (riderChange != 1)
			isClickable &= PlayerSkinManager.IsRiderSkinAvailable();
		if (bikeChange != 1)
			isClickable &= PlayerSkinManager.IsBikeSkinAvailable();
		
		if (wasClickable != isClickable)
		{
			if (isClickable)
				gameObject.GetComponentInChildren<UISprite>().color = Color.white;
			else
				gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			padlock.CheckLock();
		}
	}
}
