using UnityEngine;

public class SwitchMenus : MonoBehaviour
{
	// load the object that follows this one
	public GameObject currentObject;
	public GameObject nextObject;
	
	/// <summary>
	/// The next menu is switched on before the current one is switched off, which may be the object
	/// running this.
	/// </summary>
	public void OnClick()
	{
		nextObject.SetActive(true);
		currentObject.SetActive(false);
		
		// show ads
		Globals.showAds();
	}
}
