/*
 * Cycles through the weapons of the rider whose number is stored in PlayerPrefs, and keeps the
 * chosen index in PlayerPrefs too. Start puts this instance in a static field that the static
 * SelectWeapon reads, so Start must run before any call. The rider number picks one weapon array
 * by list membership, checked in the order streetbike, harley, cop. Every weapon is hidden first,
 * then the chosen one is shown and its animation played.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour
{
	public GameObject weaponScreen;

	public GameObject pickWeaponButton;

	private static WeaponManager weaponManager;

	public GameObject[] streetbikeWeapons;

	public GameObject[] harleyWeapons;

	public GameObject[] copWeapons;

	public List<int>  streetbikeNumbers;

	public List<int>  harleyNumbers;

	public List<int>  copNumbers;
	
	public void Start()
	{
		weaponManager = this;
	}

	public static void SelectWeapon(GameObject currentScreen)
	{
		int selectedRider = PlayerPrefs.GetInt("selectedRider");
		bool addOne = true;
		// Coming from another screen opens the weapon screen and resets the index to 0 without
		// advancing it; a call from the weapon screen itself advances by one.
		if(currentScreen != weaponManager.weaponScreen)
		{
			weaponManager.weaponScreen.SetActive(true);
			currentScreen.SetActive(false);
			addOne = false;
			PlayerPrefs.SetInt("selectedWeapon", 0);
		}
		int selectedWeapon = PlayerPrefs.GetInt("selectedWeapon", 0);
        weaponManager.DisableWeapons();
		
		GameObject newSelectedWeapon = null;

        if(weaponManager.streetbikeNumbers.Contains(selectedRider))
        {
            if (addOne)
            {
                // The index wraps around: index 2 in a three-weapon array becomes (2+1)%3 = 0.
                selectedWeapon = (selectedWeapon + 1) % weaponManager.streetbikeWeapons.Length;
                PlayerPrefs.SetInt("selectedWeapon", selectedWeapon);
            }
            newSelectedWeapon = weaponManager.streetbikeWeapons[selectedWeapon];

        }
        else if (weaponManager.harleyNumbers.Contains(selectedRider))
        {
            if (addOne)
            {
                selectedWeapon = (selectedWeapon + 1) % weaponManager.harleyWeapons.Length;
                PlayerPrefs.SetInt("selectedWeapon", selectedWeapon);
            }
            newSelectedWeapon = weaponManager.harleyWeapons[selectedWeapon];
        }
        else if (weaponManager.copNumbers.Contains(selectedRider))
        {
            if (addOne)
            {
                selectedWeapon = (selectedWeapon + 1) % weaponManager.copWeapons.Length;
                PlayerPrefs.SetInt("selectedWeapon", selectedWeapon);
            }
            newSelectedWeapon = weaponManager.copWeapons[selectedWeapon];
        }

		

		// Stays null when the rider number is in none of the three lists, so no weapon is shown.
		if(newSelectedWeapon != null)
		{
			newSelectedWeapon.SetActive(true);
			Animation anim = newSelectedWeapon.GetComponent<Animation>();
			if(anim != null)
			{
				anim.Play();
			}
		}
		// Turning the button off and on again re-triggers OnDisable and OnEnable on its
		// components.
		weaponManager.pickWeaponButton.SetActive(false);
		weaponManager.pickWeaponButton.SetActive(true);
	}

    private void DisableWeapons()
    {
        foreach (GameObject weapon in streetbikeWeapons)
            weapon.SetActive(false);

        foreach (GameObject weapon in harleyWeapons)
            weapon.SetActive(false);

        foreach (GameObject weapon in copWeapons)
            weapon.SetActive(false);
    }
}
