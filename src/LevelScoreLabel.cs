/*
 * Shows the best score of the selected level in the attached label on every enable.
 */
using UnityEngine;

[RequireComponent (typeof (UILabel))]
public class LevelScoreLabel : MonoBehaviour 
{
	public void OnEnable ()
	{
		Refresh ();
	}
	
	public void Refresh ()
	{
		// Falls back to level 1 when nothing is stored.
		int currentLevel = PlayerPrefs.GetInt ("selectedLevel",1);
		
		UILabel levelLabel = gameObject.GetComponent<UILabel> ();
		levelLabel.text = "BEST SCORE:\n" + ACPrefsManager.GetScore (currentLevel);
	}
}
