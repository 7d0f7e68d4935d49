/*
 * Loads unlock thresholds for each item from a CSV text resource on first use of the class, and
 * looks up the score needed for an item's step or the highest score needed across weapon or
 * non-weapon items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockDetails
{
	public string Item;
	public List<int> UnlockList;
}

public class UnlockMap
{
	private static Dictionary<string, UnlockDetails> unlockMap;
	
	static UnlockMap()
	{
		unlockMap = new Dictionary<string, UnlockDetails>();
		TextAsset csvAsset = (TextAsset)Resources.Load("UnlockDetails", typeof(TextAsset));
		string[] lines = csvAsset.text.Split('\n');
		
		for(int i = 1; i < lines.Length; i++) //skip header line, start at 1
		{
			string[] lineData = lines[i].Split(',');
			// A row with fewer than seven fields, such as an empty trailing line, is skipped; a
			// repeated item name makes Add throw.
			if(lineData.Length < 7) //less than expected data, corrupted?
			{
				continue;
			}
			
			UnlockDetails details = new UnlockDetails();
			details.Item = lineData[0];
			details.UnlockList = new List<int>();
			for(int column = 1; column < lineData.Length; column++)
			{
				string data = lineData[column];
				// Empty cells and cells marked FULLVERSION become int.MaxValue, the largest
				// threshold an int score can be compared against.
				if(data == null || data == string.Empty || data.Contains("FULLVERSION"))
				{
					details.UnlockList.Add(int.MaxValue);
				}
				else
				{
					details.UnlockList.Add(int.Parse(data));
				}
			}
			unlockMap.Add(details.Item, details);
		}
	}
	
	public static int GetRequiredScore(string item, int index)
	{
		return unlockMap[item].UnlockList[index];
	}
	
	public static int GetRequiredScore(bool isWeaponCheck)
	{
		int requiredScore = 0;
		foreach(string key in unlockMap.Keys)
		{
			if(isWeaponCheck && !key.Contains("Weapon"))
			{
				continue;
			}
			else if(!isWeaponCheck && key.Contains("Weapon"))
			{
				continue;
			}
			
			// Uses the step stored under the item's own key, 0 if missing; for two items whose
			// current steps need 100 and 500, the result is 500. A step beyond the list throws.
			requiredScore = Mathf.Max(requiredScore, unlockMap[key].UnlockList[PlayerPrefs.GetInt(key)]);
		}
		
		return requiredScore;
	}
}
