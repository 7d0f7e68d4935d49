/*
 * Caches ten integer settings from PlayerPrefs in static fields, so they are read once and then
 * served from memory until Reset clears them. Each getter treats -1 as "not loaded yet". On the
 * first call it reads its own key, using 0 if the key is missing, and keeps the result for later
 * calls.
 */
using UnityEngine;

public class AllStatsManager
{
	public AllStatsManager()
	{
	}
	
	/// <summary>
	/// -1 is the "not loaded" marker for every field. Any other value stays cached, even after
	/// PlayerPrefs changes, until Reset runs.
	/// </summary>
	private static int stamina = -1;

	private static int stunts = -1;

	private static int offense = -1;

	private static int defense = -1;

	private static int engine = -1;

	private static int nitro = -1;

	private static int handling = -1;

	private static int exhaust = -1;

	private static int tires = -1;
	
	private static int selectedWeapon = -1;

	/// <summary>
	/// Sets every field back to -1, so the next call to each getter rereads PlayerPrefs. Call this
	/// after the stored values change, or the getters keep returning the old cached numbers.
	/// </summary>
	public static void Reset()
	{
		AllStatsManager.stamina = -1;
		AllStatsManager.stunts = -1;
		AllStatsManager.offense = -1;
		AllStatsManager.defense = -1;
		AllStatsManager.engine = -1;
		AllStatsManager.nitro = -1;
		AllStatsManager.handling = -1;
		AllStatsManager.exhaust = -1;
		AllStatsManager.tires = -1;
		AllStatsManager.selectedWeapon = -1;
	}

	public static int GetStamina()
	{
		// A stored value of exactly -1 can't be told apart from the marker, so for that value the
		// key is reread on every call.
		if (AllStatsManager.stamina == -1)
		{
			// A missing key yields 0, and that 0 is cached like any other value.
			AllStatsManager.stamina = PlayerPrefs.GetInt("r_sta", 0);
		}
		return AllStatsManager.stamina;
	}

	public static int GetStunts()
	{
		if (AllStatsManager.stunts == -1)
		{
			AllStatsManager.stunts = PlayerPrefs.GetInt("r_stu", 0);
		}
		return AllStatsManager.stunts;
	}

	public static int GetOffense()
	{
		if (AllStatsManager.offense == -1)
		{
			AllStatsManager.offense = PlayerPrefs.GetInt("r_off", 0);
		}
		return AllStatsManager.offense;
	}

	public static int GetDefense()
	{
		if (AllStatsManager.defense == -1)
		{
			AllStatsManager.defense = PlayerPrefs.GetInt("r_def", 0);
		}
		return AllStatsManager.defense;
	}

	public static int GetEngine()
	{
		if (AllStatsManager.engine == -1)
		{
			AllStatsManager.engine = PlayerPrefs.GetInt("b_eng", 0);
		}
		return AllStatsManager.engine;
	}

	public static int GetNitro()
	{
		if (AllStatsManager.nitro == -1)
		{
			AllStatsManager.nitro = PlayerPrefs.GetInt("b_nit", 0);
		}
		return AllStatsManager.nitro;
	}

	public static int GetHandling()
	{
		if (AllStatsManager.handling == -1)
		{
			AllStatsManager.handling = PlayerPrefs.GetInt("b_han", 0);
		}
		return AllStatsManager.handling;
	}

	public static int GetExhaust()
	{
		if (AllStatsManager.exhaust == -1)
		{
			AllStatsManager.exhaust = PlayerPrefs.GetInt("b_exh", 0);
		}
		return AllStatsManager.exhaust;
	}

	public static int GetTires()
	{
		if (AllStatsManager.tires == -1)
		{
			AllStatsManager.tires = PlayerPrefs.GetInt("b_tir", 0);
		}
		return AllStatsManager.tires;
	}

	public static int GetSelectedWeapon()
	{
		if (AllStatsManager.selectedWeapon == -1)
		{
			AllStatsManager.selectedWeapon = PlayerPrefs.GetInt("selectedWeapon", 0);
		}
		return AllStatsManager.selectedWeapon;
	}
}
