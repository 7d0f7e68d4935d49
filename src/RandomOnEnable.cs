/*
 * Each enable activates one randomly chosen object from gameObjs and deactivates the rest.
 */
using UnityEngine;

public class RandomOnEnable : MonoBehaviour
{
	public GameObject[] gameObjs; 
	
	public void OnEnable()
	{
		int randomIndex = Random.Range(0, gameObjs.Length);
		for(int i = 0; i < gameObjs.Length; i++)
		{
			gameObjs[i].SetActive(i == randomIndex);
		}
	}
}
