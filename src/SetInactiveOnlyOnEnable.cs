/*
 * Hides gameObj while this component is enabled and shows it again on disable.
 */
using UnityEngine;

public class SetInactiveOnlyOnEnable : MonoBehaviour
{
	public GameObject gameObj; 
	
	public void OnEnable()
	{
		gameObj.SetActive(false);
	}
	
	public void OnDisable()
	{
        gameObj.SetActive(true);
	}
}
