/*
 * Builds a lookup of level details from a CSV text resource once, on first use of the class, and
 * answers questions about the selected level. The selected level is the "selectedLevel"
 * preference, clamped to the highest level number. GetLoadingLevelName, GetIsDark and UpdateGUI
 * cache that level's details, and IsMirrored and GetCurrentlyLoadedLevel read the cache, so they
 * reflect only a level fetched earlier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelMap
{
	private static Dictionary<int, LevelDetails> levelMap;
	private static LevelDetails currentLevelDetails = null;
	private static int totalLevels = 0;
	
	static LevelMap()
	{
		levelMap = new Dictionary<int, LevelDetails>();
		TextAsset csvAsset = (TextAsset)Resources.Load("LevelDetails", typeof(TextAsset));
		string[] lines = csvAsset.text.Split('\n');
		
		for(int i = 1; i < lines.Length; i++) //skip header line, start at 1
		{
			string[] lineData = lines[i].Split(',');
			// A row with fewer than eight fields, such as an empty trailing line, is skipped; a
			// repeated level number makes Add throw.
			if(lineData.Length < 8) //less than expected data, corrupted?
			{
				continue;
			}
			
			LevelDetails details = new LevelDetails();
			details.DisplayedLevel = int.Parse(lineData[0]);
			details.BaseLevel = lineData[1];
			details.PreviewLocation = lineData[2];
			details.Description = lineData[3];
			details.Difficulty = lineData[4];
			details.IsMirrored = bool.Parse(lineData[5]);
			details.RequiresDownload = bool.Parse(lineData[6]);
			details.IsDark = bool.Parse(lineData[7]);
			levelMap.Add(details.DisplayedLevel, details);
			
			// This is the highest level number, not a row count: rows for levels 1, 2 and 5 give
			// 5.
			totalLevels = Mathf.Max(totalLevels, details.DisplayedLevel);
		}
	}
	
	public static int GetTotalLevels()
	{
		return totalLevels;
	}
	
	public static string GetLoadingLevelName(out bool requiresDownload)
	{
		int selectedLevel = GetSelectedLevel();
		
		// A selected level with no row, such as a gap in the numbering, makes this lookup throw.
		currentLevelDetails = levelMap[selectedLevel];
		requiresDownload = currentLevelDetails.RequiresDownload;
		return currentLevelDetails.BaseLevel;
	}
	
	public static bool GetIsDark()
	{
		int selectedLevel = GetSelectedLevel();
		currentLevelDetails = levelMap[selectedLevel];
		return currentLevelDetails.IsDark;
	}
	
	public static int GetCurrentlyLoadedLevel()
	{
		if(currentLevelDetails != null)
		{
			return GetSelectedLevel();
		}
		
		int level = 1;
		int workingLevel = 1;
		// For a scene named "Level 4" the second word parses to 4; a name without a numeric second
		// word falls back to the selected level.
		if(Application.loadedLevelName != null && Application.loadedLevelName != string.Empty && 
			Application.loadedLevelName.Split(' ').Length > 1 &&
			int.TryParse(Application.loadedLevelName.Split(' ')[1], out workingLevel))
		{
			level = workingLevel;
		}
		else
		{
			level = GetSelectedLevel();
		}
		return level;
	}
	
	private static int GetSelectedLevel()
	{
		// A stored value of 12 with ten levels gives 10; a missing key gives 1.
		return Mathf.Min(PlayerPrefs.GetInt("selectedLevel", 1), totalLevels);
	}
	
	public static void UpdateGUI(UITexture levelPreview, UILabel levelLabel, LevelScoreLabel levelScoreLabel)
	{
		int selectedLevel = GetSelectedLevel();
		currentLevelDetails = levelMap[selectedLevel];
		levelPreview.mainTexture = Resources.Load("Level Previews/" + currentLevelDetails.PreviewLocation, typeof(Texture)) as Texture;
		levelLabel.text = "#" + selectedLevel + "  " + currentLevelDetails.Description + "\n~" + currentLevelDetails.Difficulty + "~";
		levelScoreLabel.Refresh();
	}
	
	public static bool IsMirrored()
	{
		if(currentLevelDetails != null && currentLevelDetails.IsMirrored)
		{
			return true;
		}
		return false;
	}
}
