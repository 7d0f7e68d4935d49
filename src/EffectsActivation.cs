using UnityEngine;

// Activates effects based on the current quality level.
public class EffectsActivation : MonoBehaviour
{
	public GameObject[] allEffects;
	
	private void Start()
	{
		// Activate all effects if quality is high.
		if (ACPrefsManager.GetQuality() == 2)
		{
			// Only turns effects on at level 2; at other levels they keep whatever active state
			// the scene gave them.
			foreach (GameObject eff in allEffects)
			{
				eff.SetActive(true);
			}
		}
	}
	
	private void Update()
	{
	}
}
