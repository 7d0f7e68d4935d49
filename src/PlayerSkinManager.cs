/*
 * Keeps the rider's hairdo, helmet color, rider color, rider skin, bike skin and both weapon
 * choices as PlayerPrefs indices and shows the matching child objects. The Change methods step and
 * wrap those indices and write them back, and Refresh reads them through the Get...Index methods
 * and switches hairdos, helmet, rider heads and bodies, bikes and weapons on or off. The static
 * methods all forward to the instance that last ran Start. On a menu model, items not yet unlocked
 * are moved to the Hidden layer, and the reset methods step the selection past them. Per-instance
 * multiplayer indices, when set, take the place of the stored ones.
 */
using System;
using UnityEngine;

public class PlayerSkinManager : MonoBehaviour
{
	/// <summary>
	/// When true, locked items are moved to the Hidden layer and bike animations go through
	/// ACAnimLoop; otherwise ACAttack refreshes them.
	/// </summary>
	public bool isMenuModel;
	public Texture[] riderHelmetTextures;
	public Texture[] riderBodyTextures;
	public GameObject[] riderHairdos;
	public GameObject riderVisor;
	public GameObject riderHelmet;
	public GameObject[] riderHeads;
	public GameObject[] riderBodies;
	public GameObject[] bikes;
	/// <summary>
	/// Hairdo and helmet indices run from 0 to their total, with 0 meaning none; rider color, rider
	/// skin and bike indices run from 0 to total minus 1.
	/// </summary>
	public int totalHairdos;
	public int totalHelmetColors;
	public int totalRiderColors;
	public int totalRiderSkins;
	public int totalBikeSkins;
	public GameObject[] playerWeapons;
	public GameObject[] bikeWeapon1;
	public GameObject[] bikeWeapon2;
	/// <summary>
	/// Shared by all instances; when set, Refresh shows weapon 1 wherever the stored choice is 0.
	/// </summary>
	static bool overrideWeapons = false;
	/// <summary>
	/// Set by Start, so it holds the most recently started instance.
	/// </summary>
	static PlayerSkinManager playerSkinManager = null;
	// our multiplayer indices
	int multiHairdoIndex = -1;
	int multiHelmetIndex = -1;
	int multiColorIndex = -1;
	int multiRiderIndex = -1;
	int multiBikeIndex = -1;
	int multiPlayerWeaponIndex = -1;
	int multiBikeWeaponIndex = -1;
	// flag to refresh anims
	bool forceRefreshAnims = false;
	/// <summary>
	/// Set when ResetSkin runs before any instance exists; the next Start performs the reset and
	/// clears it.
	/// </summary>
	static bool resetSkin = false;
	
	public void Start()
	{
		playerSkinManager = this;
		if (resetSkin)
		{
			resetSkin = false;
			playerSkinManager.InternalResetSkin();
		}
	}
	
	public void OnEnable()
	{
		// Makes the next Refresh restart the bike animations even if the bike did not change.
		forceRefreshAnims = true;
		Refresh();
	}
	
	public static void SetOverride(bool overrideWeapons)
	{
		PlayerSkinManager.overrideWeapons = overrideWeapons;
		if (playerSkinManager != null)
			playerSkinManager.Refresh();
	}
	
	public static void ChangeSkin(int brainBucketChange, int colorChange, int riderChange, int bikeChange)
	{
		playerSkinManager.Change(brainBucketChange, colorChange, riderChange, bikeChange);
	}
	
	public static void ChangeWeapon(int playerWeaponChange, int bikeWeaponChange)
	{
		playerSkinManager.Change(playerWeaponChange, bikeWeaponChange);
	}
	
	bool Change(int brainBucketChange, int colorChange, int riderChange, int bikeChange, bool disableRefresh = false)
	{
		// Only the sum is tested, so all-zero changes return false without writing anything; the
		// reset loops end on this false.
		if (brainBucketChange + colorChange + riderChange + bikeChange == 0)
			return false;
		
		int hairdo = GetHairdoIndex();
		int helmet = GetHelmetIndex();
		
		// Hairdo and helmet form one cycle, and any positive change moves exactly one step. With 2
		// hairdos and 3 helmet colors: (no helmet, hairdo 0) -> hairdo 1 -> hairdo 2 -> helmet 1
		// -> helmet 2 -> helmet 3 -> (no helmet, hairdo 0).
		if (brainBucketChange > 0)
		{
			if (helmet > 0)
			{
				helmet++;
				if (helmet > totalHelmetColors)
				{
					helmet = 0;
					hairdo = 0;
				}
			}
			else
			{
				// cycle through hairstyles
				hairdo++;
				if (hairdo > totalHairdos)
				{	
					helmet = 1;
					hairdo = 0;
				}
			}
		}
		
		int color = GetColorIndex();
		color += colorChange;
		// Wraps by subtracting the total once. With 4 colors, 3 + 1 = 4 becomes 0.
		if (color >= totalRiderColors)
			color -= totalRiderColors;
		
		int rider = GetRiderIndex();
		rider += riderChange;
		if (rider >= totalRiderSkins)
			rider -= totalRiderSkins;
		
		int bike = GetBikeIndex();
		bike += bikeChange;
		if (bike >= totalBikeSkins)
			bike -= totalBikeSkins;
		
		PlayerPrefs.SetInt("Hairdo", hairdo);
		PlayerPrefs.SetInt("HelmetColor", helmet);
		PlayerPrefs.SetInt("RiderColor", color);
		PlayerPrefs.SetInt("RiderSkin", rider);
		PlayerPrefs.SetInt("BikeSkin", bike);
		
		if (!disableRefresh)
			Refresh();
		
		return true;
	}
	
	bool Change(int playerWeaponChange, int bikeWeaponChange, bool disableRefresh = false)
	{
		if (playerWeaponChange + bikeWeaponChange == 0)
			return false;
		
		int playerWeapon = GetPlayerWeaponIndex();
		playerWeapon += playerWeaponChange;
		// Index 0 means no weapon, so the range is 0 to Length. With 3 weapons, 3 + 1 = 4 becomes
		// 4 - 4 = 0.
		if (playerWeapon > playerWeapons.Length)
			playerWeapon -= playerWeapons.Length + 1;
		int bikeWeapon = GetBikeWeaponIndex();
		bikeWeapon += bikeWeaponChange;
		// Bike weapon runs 0 to 2, so 2 + 1 = 3 wraps to 0.
		if (bikeWeapon > 2)
			bikeWeapon -= 3;
		
		PlayerPrefs.SetInt("PlayerWeapon", playerWeapon);
		PlayerPrefs.SetInt("BikeWeapon", bikeWeapon);
		
		if (!disableRefresh)
			Refresh();
		
		return true;
	}
	
	void Refresh()
	{
		int hairdo = GetHairdoIndex();
		int helmet = GetHelmetIndex();
		
		int color = GetColorIndex();
		int rider = GetRiderIndex();
		int bike = GetBikeIndex();
		
		// if no helmet present
		if (helmet == 0)
		{
			riderVisor.SetActive(false);
			riderHelmet.SetActive(false);

			// turn off all hairdos
			foreach (GameObject go in riderHairdos)
				go.SetActive(false);
		
			// Hairdo 0 shows a bare head; hairdo n shows riderHairdos[n - 1].
			if (hairdo > 0)
			{
				riderHairdos[hairdo - 1].SetActive(true);
				ChangeLayer(riderHairdos[hairdo - 1], "Hairdo", hairdo);
			}
		}
		else
		{
			// turn on brain bucket and visor
			riderVisor.SetActive(true);
			riderHelmet.SetActive(true);
			// Helmet color n takes its texture from riderHelmetTextures[n - 1].
			ChangeLayer(riderVisor, "HelmetColor", helmet);
			ChangeLayer(riderHelmet, "HelmetColor", helmet);
			
			// set texture for helmet
			riderHelmet.renderer.material.mainTexture = riderHelmetTextures[helmet - 1];
			
			// turn off all hairdos
			foreach (GameObject go in riderHairdos)
				go.SetActive(false);
		}
		
		// turn on selected characters
		riderHeads[rider].SetActive(true);
		riderBodies[rider].SetActive(true);
		ChangeLayer(riderHeads[rider], "RiderSkin", rider);
		ChangeLayer(riderBodies[rider], "RiderSkin", rider);
		// The loop then deactivates every other head and body, leaving only the selected one on.
		for (int i = 0; i < totalRiderSkins; ++i)
		{
			// an inactive switch doesn't update mip levels
			riderHeads[i].SetActive(i == rider);
			riderBodies[i].SetActive(i == rider);
		}
		// set rider's skin t-shirt colour
		riderBodies[rider].renderer.material.mainTexture = riderBodyTextures[color];
		
		// Skips a body that is already hidden because its rider skin is locked. Otherwise an
		// unlocked color would put it back on Default.
		if (riderBodies[rider].layer != LayerMask.NameToLayer("Hidden"))
			ChangeLayer(riderBodies[rider], "RiderColor", color);

		// turn on selected bikes
		bool refreshAnims = !bikes[bike].activeSelf;
		// refreshAnims was read before this activation, so it is true only when the chosen bike
		// was inactive, that is, when the bike changed.
		bikes[bike].SetActive(true);
		ChangeLayer(bikes[bike], "BikeSkin", bike);
		for (int i = 0; i < totalBikeSkins; ++i)
		{
			// an inactive switch doesn't update mip levels
			bikes[i].SetActive(i == bike);
		}
		
		// refresh unfolding anims if bike is changed
		if (refreshAnims || forceRefreshAnims)
		{
			forceRefreshAnims = false;
			
			if (isMenuModel)
			{
				string animName = string.Empty;
				// The bike index picks the animation prefix. Indices above 3 leave it empty, which
				// gives names such as "_mountBike".
				switch (bike)
				{
				case 0: animName = "GSX"; break;
				case 1: animName = "MUZ"; break;
				case 2: animName = "CBR"; break;
				case 3: animName = "CHP"; break;
				default: break;
				}
				
				ACAnimLoop animLoop = gameObject.GetComponentInChildren<ACAnimLoop>();
				// The component is disabled and then re-enabled around the replacement of its
				// three animation names.
				animLoop.enabled = false;
				animLoop.animations = new string[3];
				animLoop.animations[0] = animName + "_mountBike";
				animLoop.animations[1] = animName + "_swingLeft";
				animLoop.animations[2] = animName + "_swingRight";
				animLoop.enabled = true;
			}
			else
			{
				// Outside the menu, the attack component is told to reload its animations.
				gameObject.GetComponentInChildren<ACAttack>().RefreshAnims();
			}
		}

		int playerWeapon = GetPlayerWeaponIndex();
		// Only affects what is shown; the stored preference stays 0.
		if (overrideWeapons && playerWeapon == 0)
			playerWeapon = 1;
		int bikeWeapon = GetBikeWeaponIndex();
		if (overrideWeapons && bikeWeapon == 0)
			bikeWeapon = 1;
		
		// turn off all player weapons
		foreach (GameObject go in playerWeapons)
			go.SetActive(false);
		
		if (playerWeapon > 0)
		{
			playerWeapons[playerWeapon - 1].SetActive(true);
			ChangeLayer(playerWeapons[playerWeapon - 1], "PlayerWeapon", playerWeapon);
		}
		
		// 1 shows every bikeWeapon1 object, 2 shows every bikeWeapon2 object, and 0 hides both
		// groups.
		if (bikeWeapon == 1)
		{
			// turn off all bike weapon2
			foreach (GameObject go in bikeWeapon2)
				go.SetActive(false);
			
			// turn on bike weapon1
			foreach (GameObject go in bikeWeapon1)
			{
				go.SetActive(true);
				ChangeLayer(go, "BikeWeapon", bikeWeapon);
			}
		}
		else if (bikeWeapon == 2)
		{
			// turn off bike weapon1
			foreach (GameObject go in bikeWeapon1)
				go.SetActive(false);
			
			// turn on all bike weapon2
			foreach (GameObject go in bikeWeapon2)
			{
				go.SetActive(true);
				ChangeLayer(go, "BikeWeapon", bikeWeapon);
			}
		}
		else
		{
			// turn off both weapon1 and 2
			foreach (GameObject go in bikeWeapon1)
				go.SetActive(false);
			foreach (GameObject go in bikeWeapon2)
				go.SetActive(false);
		}
	}
	
	public static bool IsHairdoAvailable()
	{
		return playerSkinManager.IsAvailable("Hairdo", playerSkinManager.GetHairdoIndex());
	}

	public static bool IsHelmetColorAvailable()
	{
		return playerSkinManager.IsAvailable("HelmetColor", playerSkinManager.GetHelmetIndex());
	}
	
	public static bool IsRiderColorAvailable()
	{
		return playerSkinManager.IsAvailable("RiderColor", playerSkinManager.GetColorIndex());
	}
	
	public static bool IsRiderSkinAvailable()
	{
		return playerSkinManager.IsAvailable("RiderSkin", playerSkinManager.GetRiderIndex());
	}
	
	public static bool IsBikeSkinAvailable()
	{
		return playerSkinManager.IsAvailable("BikeSkin", playerSkinManager.GetBikeIndex());
	}
	
	public static bool IsPlayerWeaponAvailable()
	{
		return playerSkinManager.IsAvailable("PlayerWeapon", playerSkinManager.GetPlayerWeaponIndex());
	}
	
	public static bool IsBikeWeaponAvailable()
	{
		return playerSkinManager.IsAvailable("BikeWeapon", playerSkinManager.GetBikeWeaponIndex());
	}
	
	public static void ResetSkin()
	{
		if (playerSkinManager != null)
			playerSkinManager.InternalResetSkin();
		else
			resetSkin = true;
	}
	
	void InternalResetSkin()
	{
		while (Change(
			IsAvailable("Hairdo", GetHairdoIndex()) && IsAvailable("HelmetColor", GetHelmetIndex()) ? 0 : 1, 
			IsAvailable("RiderColor", GetColorIndex()) ? 0 : 1, 
			IsAvailable("RiderSkin", GetRiderIndex()) ? 0 : 1, 
			IsAvailable("BikeSkin", GetBikeIndex()) ? 0 : 1, true)) ;
		
		Refresh();
	}
	
	public static void ResetWeapons()
	{
		playerSkinManager.InternalResetWeapons();
	}
	
	void InternalResetWeapons()
	{
		while (Change(
			IsAvailable("PlayerWeapon", GetPlayerWeaponIndex()) ? 0 : 1, 
			IsAvailable("BikeWeapon", GetBikeWeaponIndex()) ? 0 : 1, true)) ;
		
		Refresh();
	}

	bool IsAvailable(string item, int index)
	{
		int score = UnlockMap.GetRequiredScore(item, index);
		// A full version unlocks everything. Otherwise the career score must reach the required
		// score, and a required score of int.MaxValue never unlocks.
		return ACPrefsManager.GetFullVersion() || (score != int.MaxValue && score <= ACPrefsManager.GetScore());
	}

	void ChangeLayer(GameObject gameObject, string item, int index)
	{
		// Outside the menu, layers are left as they are.
		if (isMenuModel)
			ChangeLayer(gameObject, !IsAvailable(item, index));
	}

	void ChangeLayer(GameObject gameObject, bool hide)
	{
		if (gameObject == null)
			return;
		
		// Recurses into children before setting this object's own layer, so the whole hierarchy
		// ends up on Hidden or Default.
		foreach (Transform child in gameObject.transform)
		{
			if (child == null)
				continue;
			ChangeLayer(child.gameObject, hide);
		}

		if (hide)
			gameObject.layer = LayerMask.NameToLayer("Hidden");
		else
			gameObject.layer = LayerMask.NameToLayer("Default");
	}

	public int GetHairdoIndex()
	{
		if (multiHairdoIndex > -1) return multiHairdoIndex;
		// The stored value is capped at the total, so a value that is too high shows the last
		// hairdo.
		return Mathf.Min(PlayerPrefs.GetInt("Hairdo", 0), totalHairdos);
	}
	
	public int GetHelmetIndex()
	{
		if (multiHelmetIndex > -1) return multiHelmetIndex;
		return Mathf.Min(PlayerPrefs.GetInt("HelmetColor", 0), totalHelmetColors);
	}
	
	public int GetColorIndex()
	{
		if (multiColorIndex > -1) return multiColorIndex;
		// Capped at total minus 1 because color indexes riderBodyTextures directly.
		return Mathf.Min(PlayerPrefs.GetInt("RiderColor", 0), totalRiderColors - 1);
	}
	
	public int GetRiderIndex()
	{
		if (multiRiderIndex > -1) return multiRiderIndex;
		return Mathf.Min(PlayerPrefs.GetInt("RiderSkin", 0), totalRiderSkins - 1);
	}

	public int GetBikeIndex()
	{
		if (multiBikeIndex > -1) return multiBikeIndex;
		return Mathf.Min(PlayerPrefs.GetInt("BikeSkin", 0), totalBikeSkins - 1);
	}
	
	public int GetPlayerWeaponIndex()
	{
		if (multiPlayerWeaponIndex > -1) return multiPlayerWeaponIndex;
		// Capped at Length because weapon n is playerWeapons[n - 1].
		return Mathf.Min(PlayerPrefs.GetInt("PlayerWeapon", 0), playerWeapons.Length);
	}
	
	public int GetBikeWeaponIndex()
	{
		if (multiBikeWeaponIndex > -1) return multiBikeWeaponIndex;
		// Capped at 2, the highest bike weapon choice.
		return Mathf.Min(PlayerPrefs.GetInt("BikeWeapon", 0), 2);
	}

	// multiplayer networking methods
	public string GetIndexString()
	{
		// return space-separated indices
		return GetHairdoIndex() + " " +
			GetHelmetIndex() + " " +
			GetColorIndex() + " " +
			GetRiderIndex() + " " +
			GetBikeIndex() + " " +
			GetPlayerWeaponIndex() + " " +
			GetBikeWeaponIndex();
	}
	
	public void SetIndicesFromString(string indexString)
	{
		// set instance indices
		var indices = indexString.Split(' ');
		// Reads the seven values in GetIndexString's order and caps them the same way the getters
		// do. For example, "0 2 1 0 3 1 2" selects no hairdo, helmet 2, color 1, rider 0, bike 3,
		// player weapon 1 and bike weapon 2.
		multiHairdoIndex = ParseIndex(indices[0], totalHairdos);
		multiHelmetIndex = ParseIndex(indices[1], totalHelmetColors);
		multiColorIndex = ParseIndex(indices[2], totalRiderColors - 1);
		multiRiderIndex = ParseIndex(indices[3], totalRiderSkins - 1);
		multiBikeIndex = ParseIndex(indices[4], totalBikeSkins - 1);
		multiPlayerWeaponIndex = ParseIndex(indices[5], playerWeapons.Length);
		multiBikeWeaponIndex = ParseIndex(indices[6], 2);

		Refresh();
	}
	
	private static int ParseIndex(string value, int max)
	{
		// Int32.Parse throws on text that is not an integer. A negative value becomes -1, so that
		// getter goes back to PlayerPrefs.
		int index = Int32.Parse(value);
		if (index < 0)
			return -1;
		return Mathf.Min(index, max);
	}
	
	public Texture GetHelmetTexture()
	{
		int helmetIndex = GetHelmetIndex();
		
		// Returns null when no helmet is worn.
		if (helmetIndex == 0)
			return null;
		
		return riderHelmetTextures[helmetIndex - 1];
	}
	
	public Texture GetRiderTexture()
	{
		int colorIndex = GetColorIndex();
		
		return riderBodyTextures[colorIndex];
	}
}
