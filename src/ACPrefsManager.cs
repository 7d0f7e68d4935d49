/*
 * Keeps the score, per-level scores, a full-version flag and a quality setting in PlayerPrefs,
 * storing scores in scaled form. Each getter undoes the scaling its setter applied, so scores must
 * be read and written only through these methods. Quality reads are clamped to the allowed range.
 */
using UnityEngine;

public class ACPrefsManager
{
	private static string scoreKey = "94839256";
	private static string fullVersionKey = "23485780";
	private static string levelScoreKey = "23144567";
	private static string qualityKey = "TriQuality";
	
	public static int GetScore()
	{
		if(!PlayerPrefs.HasKey(scoreKey))
		{
			SetScore(0);
		}
		
		int score = PlayerPrefs.GetInt(scoreKey);
		// Reverses SetScore: a score of 10 is stored as (10 + 23) * 7 = 231, and 231 / 7 - 23
		// gives 10 back.
		score = (score / 7) - 23;
		
		return score;
	}
	
	public static void SetScore(int score)
	{
		score = (score + 23) * 7;
		PlayerPrefs.SetInt(scoreKey, score);
	}
	
	public static void IncrementScore(int amount)
	{
		SetScore(GetScore() + amount);
	}
	
	public static void DecrementScore(int amount)
	{
		SetScore(GetScore() - amount);
	}

	public static bool GetFullVersion()
	{
		// Only a stored 143 counts as full version; a missing key reads as 87, so the result is
		// false unless Globals.debug is set.
		return (PlayerPrefs.GetInt(fullVersionKey, 87) == 143) || Globals.debug;
	}
	
	public static void SetFullVersion(bool val)
	{
		if(val)
		{
			PlayerPrefs.SetInt(fullVersionKey, 143);
		}
		else
		{
			PlayerPrefs.SetInt(fullVersionKey, 87);
		}
	}
	
	public static int GetScore(int level)
	{
		if(!PlayerPrefs.HasKey(levelScoreKey + level))
		{
			SetScore(level, 0);
		}
		
		int score = PlayerPrefs.GetInt(levelScoreKey + level);
		score = (score / 11) - 23;
		
		return score;
	}
	
	public static void SetScore(int level, int score)
	{
		score = (score + 23) * 11;
		PlayerPrefs.SetInt(levelScoreKey + level, score);
	}

	public static int GetQuality()
	{
		return Mathf.Min(PlayerPrefs.GetInt(qualityKey, 1), (Globals.disableHighestQuality ? 1 : 2));
	}
	
	public static void SetQuality(int newQuality)
	{
		PlayerPrefs.SetInt(qualityKey, newQuality);
	}
	
	public static void IncrementQuality()
	{
		// Cycles the levels: from 2 it wraps to (2 + 1) % 3 = 0; with the highest level disabled
		// it alternates between 0 and 1.
		SetQuality((GetQuality() + 1) % (Globals.disableHighestQuality ? 2 : 3));
	}
	
	public static string RefreshQuality()
	{
		int quality = GetQuality();
		if(quality == 0)
		{
			QualitySettings.SetQualityLevel(0);
			return "LOW";
		}
		else if(quality == 1)
		{
			QualitySettings.SetQualityLevel(1);
			return Globals.disableHighestQuality ? "HIGH" : "MED";
		}
		else if(quality == 2)
		{
			QualitySettings.SetQualityLevel(2);
			return "HIGH";
		}
		return string.Empty;
	}
}
