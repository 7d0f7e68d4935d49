using UnityEngine;

/// <summary>
/// Shows one icon per life left.
/// </summary>
public class LifeSetter : MonoBehaviour 
{
	public GameObject[] lives;
	
	public void SetLives (int totalLives)
	{
		// Icons with an index below totalLives are shown; more lives than icons shows them all,
		// and 0 or less hides them all.
		for (int i = 0; i < lives.Length; i++)
		{
			lives[i].SetActive (i < totalLives);
		}
	}
}
