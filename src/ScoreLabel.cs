/*
 * Writes the stored career score into the sibling UILabel once, in Start.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ScoreLabel : MonoBehaviour 
{
	UILabel uiLabel;
	
	public void Start () 
	{
		uiLabel = gameObject.GetComponent<UILabel>();
		uiLabel.text = "CAREER SCORE:\n" + ACPrefsManager.GetScore().ToString();
	}
}
