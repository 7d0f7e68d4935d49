using UnityEngine;

/// <summary>
/// Shows this padlock while either named unlock needs a higher score than the player has, unless
/// the full version is owned.
/// </summary>
public class PadlockToggle : MonoBehaviour {
	
	public string VariableName, SecondVariableName;
	
	public void CheckLock() {
		
		// With no second name only the first unlock decides the lock.
		bool lockOpenedSecond = true;
		
		// Anything logged from PlayerPrefs should have a default value from UnlockMap
		if(SecondVariableName != null && SecondVariableName != "") {
			
			// The required score depends on the item's current stored level, e.g. its next
			// upgrade.
			int requiredValueSecond = UnlockMap.GetRequiredScore(SecondVariableName, PlayerPrefs.GetInt(SecondVariableName, 0));
			
			if(ACPrefsManager.GetFullVersion() || requiredValueSecond <= ACPrefsManager.GetScore()) {
				lockOpenedSecond = true;
			}
			else {
				lockOpenedSecond = false;
			}
			
		}
		
		// Anything logged from PlayerPrefs should have a default value from UnlockMap
		int requiredValue = UnlockMap.GetRequiredScore(VariableName, PlayerPrefs.GetInt(VariableName, 0));
		
		if(ACPrefsManager.GetFullVersion() || requiredValue <= ACPrefsManager.GetScore()) {
			
			if(lockOpenedSecond) {
				gameObject.SetActive(false);
			}
			else {
				gameObject.SetActive(true);
			}
		}
		else {
			gameObject.SetActive(true);
		}
		
	}
	
}
