/*
 * Opens the URL stored in its field whenever OnClick is invoked.
 */
using UnityEngine;

public class OnClickURL : MonoBehaviour {
	public string		URL;



	public void OnClick () 
		{
		Application.OpenURL(this.URL);
		}
	

}
