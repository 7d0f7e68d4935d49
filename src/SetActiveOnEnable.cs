/*
 * Activates the assigned gameObj whenever this component becomes enabled.
 */
using UnityEngine;

public class SetActiveOnEnable : MonoBehaviour
{
	public GameObject gameObj; 
	
	public void OnEnable()
	{
		gameObj.SetActive(true);
	}
}
