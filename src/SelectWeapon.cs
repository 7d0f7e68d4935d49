/*
 * A click steps the player and bike weapon selection by this button's deltas, then refreshes the
 * description, confirm button and padlock. Update greys the button unless the current weapons are
 * unlocked, and exempts a category whose change is 1 so the player can step past a locked weapon.
 * The demo version ignores clicks.
 */
using UnityEngine;

public class SelectWeapon : MonoBehaviour
{
	public int playerWeaponChange = 0;
	public int bikeWeaponChange = 0;
	public ConfirmWeapon confirmWeapon;
	
	bool lockFound;
	PadlockToggle padlock;
	bool isClickable = false;
	
	public void OnEnable()
	{
		if (Globals.isDemoVersion)
			gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
		confirmWeapon.Refresh();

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
			PlayerSkinManager.ChangeWeapon(playerWeaponChange, bikeWeaponChange);
			BikeDescriptionManager descriptionManager = gameObject.GetComponent<BikeDescriptionManager>();
			if (descriptionManager != null)
				descriptionManager.Refresh();
			confirmWeapon.Refresh();
			padlock.CheckLock();
		}
	}
	
	public void Update()
	{
		bool wasClickable = isClickable;
		isClickable = true;
		
		if (playerWeaponChange != 1)
			isClickable &= PlayerSkinManager.IsPlayerWeaponAvailable();
		if (bikeWeaponChange != 1)
			isClickable &= PlayerSkinManager.IsBikeWeaponAvailable();
		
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
