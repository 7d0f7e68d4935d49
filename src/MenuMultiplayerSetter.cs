/*
 * On click, records whether the menu is in multiplayer mode; LoadMultiplayer reads this later.
 */
using UnityEngine;

public class MenuMultiplayerSetter : MonoBehaviour {
	
	public bool isMultiplayer;
	
	public void OnClick() {
		
		Constant.isMenuMultiplayer = isMultiplayer;
		
	}
}
