/*
 * Checks quality cycling, the track table and unlock thresholds through the game's own static
 * classes. Each test first creates a new Session and then sets PlayerPrefs or Globals directly, so
 * the results depend on that fresh start.
 */
using Host;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, through the game's own classes, after a fresh launch of the host.
public class RulesTests
{
	[Theory]
	[InlineData(true, "HIGH,LOW,HIGH,LOW")]
	public void QualityCyclesThroughItsLevels(bool disableHighest, string labels)
	{
		new Session();
		// Globals.disableHighestQuality is static and outlives the test, so the finally block puts
		// it back to false for later tests.
		Globals.disableHighestQuality = disableHighest;
		try
		{
			var seen = new System.Collections.Generic.List<string> { ACPrefsManager.RefreshQuality() };
			// The first label plus three increments gives four labels; with the highest level
			// disabled they alternate HIGH and LOW.
			for (int i = 0; i < 3; i++) { ACPrefsManager.IncrementQuality(); seen.Add(ACPrefsManager.RefreshQuality()); }
			Assert.Equal(labels, string.Join(",", seen));
			// The stored quality must match the level the engine actually applied.
			Assert.Equal(ACPrefsManager.GetQuality(), QualitySettings.GetQualityLevel());
		}
		finally { Globals.disableHighestQuality = false; }
	}

	[Fact]
	public void LevelMapReadsTheShippedTracks()
	{
		new Session();
		Assert.Equal(5, LevelMap.GetTotalLevels());
		bool download;
		PlayerPrefs.SetInt("selectedLevel", 3);
		Assert.Equal("Level 1", LevelMap.GetLoadingLevelName(out download));
		Assert.False(download);
		Assert.True(LevelMap.IsMirrored());
		PlayerPrefs.SetInt("selectedLevel", 2);
		Assert.True(LevelMap.GetIsDark());
		Assert.False(LevelMap.IsMirrored());
		// A stored selection past the last track is capped at the last one, which needs a download.
		PlayerPrefs.SetInt("selectedLevel", 99);
		Assert.Equal("Level 3", LevelMap.GetLoadingLevelName(out download));
		Assert.True(download);
	}

	[Fact]
	public void UnlockMapGivesThresholdsAndNoScoreReachesFullVersionOrEmptyCells()
	{
		new Session();
		Assert.Equal(0, UnlockMap.GetRequiredScore("Hairdo", 0));
		Assert.Equal(1000, UnlockMap.GetRequiredScore("Hairdo", 2));
		// int.MaxValue means no score can unlock that cell.
		Assert.Equal(int.MaxValue, UnlockMap.GetRequiredScore("Hairdo", 4));
		Assert.Equal(int.MaxValue, UnlockMap.GetRequiredScore("Hairdo", 5));
	}

	[Fact]
	public void UnlockMapTakesTheHighestNeedOverTheStoredChoicesOfWeaponsOrOtherItems()
	{
		new Session();
		Assert.Equal(0, UnlockMap.GetRequiredScore(true));
		PlayerPrefs.SetInt("PlayerWeapon", 1);
		PlayerPrefs.SetInt("BikeWeapon", 1);
		PlayerPrefs.SetInt("HelmetColor", 2);
		// The stored choices need different scores; the highest one is returned, 3000 for weapons
		// and 750 otherwise.
		Assert.Equal(3000, UnlockMap.GetRequiredScore(true));
		Assert.Equal(750, UnlockMap.GetRequiredScore(false));
	}
}
