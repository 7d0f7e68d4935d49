using UnityEngine;

// this class is attached to a prefab now which shall become a trigger to just
// spawn a powerup. The powerups are children of this object
// and the object itself will be spawned dynamically in random spawn points
public class PowerupSpawner: MonoBehaviour {
	
	public GameObject[] availablePowerups;
	public GameObject[] allEffects;
	private ranking rankScript;
	public bool jobDone = false;
	public int chosenPowerup = 0;
	public int lapToSpawnPickup = 1;

	// Use this for initialization
	private void Start () {
		rankScript = FindObjectOfType(typeof(ranking)) as ranking;

		//Sparkle quality stuff
		if (ACPrefsManager.GetQuality() == 2) {
			for (int i = 0; i < allEffects.Length; i++) {
				allEffects[i].SetActive(true);
			}
		}
	}

	public void SetLapToAppear(int whichLap) {
		lapToSpawnPickup = whichLap;
	}

	public void SetPowerup(int which) {
		chosenPowerup = which;
	}

	private void FixedUpdate () {
		// Shows the chosen child pickup once, when its lap begins.
		if (!jobDone) {
			if (rankScript.GetLap() == lapToSpawnPickup) {
				availablePowerups[chosenPowerup].SetActive(true);
				jobDone = true;
			}
		}
		// Removes the pickup after its lap, whether or not it was taken.
		if (rankScript.GetLap() > lapToSpawnPickup) {
			Destroy(gameObject);
		}
	}
}
