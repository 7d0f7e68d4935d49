/*
 * Moves the stored selected level forward by one and wraps to 1 after the last level, then redraws
 * the level preview and refreshes the linked level button. In the demo version the button is
 * greyed and clicks do nothing.
 */
using UnityEngine;

public class SelectNextLevel : MonoBehaviour
{
	public LoadMultiplayer selectLevel;
	public UITexture levelPreview;
	public UILabel levelLabel;
	public LevelScoreLabel levelScoreLabel;

	public void OnEnable()
	{
		if (Globals.isDemoVersion)
			gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
		Refresh();
	}

	public void OnClick()
	{
		if (!Globals.isDemoVersion)
		{
			// Clamps first, so a stored value past the end still wraps to 1.
			int level = Mathf.Min(PlayerPrefs.GetInt("selectedLevel", 1), LevelMap.GetTotalLevels());
			level++;
			if (level > LevelMap.GetTotalLevels())
				level = 1;
			PlayerPrefs.SetInt("selectedLevel", level);
			Refresh();
		}
	}
	
	
	public void Refresh()
	{
		LevelMap.UpdateGUI(levelPreview, levelLabel, levelScoreLabel);
		selectLevel.Refresh();
	}
}
