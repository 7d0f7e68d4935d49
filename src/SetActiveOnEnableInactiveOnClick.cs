/*
 * Shows the linked object whenever this one is enabled, and hides it again on click.
 */
using UnityEngine;

public class SetActiveOnEnableInactiveOnClick : MonoBehaviour
{
	public GameObject gameObj;
	
	public void OnEnable()
	{
		gameObj.SetActive(true);
	}
	
	public void OnClick()
	{
		gameObj.SetActive(false);
	}
}
