/*
 * Switches the FXEnabled preference between 1 and 0, treating a missing value as 1 (on). The label
 * always names the action the next click will take.
 */
using UnityEngine;

public class SetFX : MonoBehaviour
{
	public UILabel label;
	
	string fxKey = "FXEnabled";
	
	public void OnEnable()
	{
		if (PlayerPrefs.GetInt(fxKey, 1) == 0)
		{
			label.text = "TURN FX ON";
		}
		else
		{
			label.text = "TURN FX OFF";
		}
	}
	
	public void OnClick()
	{
		if (PlayerPrefs.GetInt(fxKey, 1) == 0)
		{
			PlayerPrefs.SetInt(fxKey, 1);
			label.text = "TURN FX OFF";
		}
		else
		{
			PlayerPrefs.SetInt(fxKey, 0);
			label.text = "TURN FX ON";
		}
	}
}
