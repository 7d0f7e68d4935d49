/*
 * Turns the PlayerSkinManager override on when enabled and off when clicked.
 */
using UnityEngine;

public class ForceWeaponsVisible : MonoBehaviour
{
	public void OnEnable ()
	{
		PlayerSkinManager.SetOverride (true);
	}
	
	public void OnClick ()
	{
		PlayerSkinManager.SetOverride (false);
	}
}
