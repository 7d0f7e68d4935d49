using UnityEngine;

/// <summary>
/// Shows or hides objects tagged "midQ" and "highQ" to match the quality level, only acting on
/// frames where that level differs from the last one applied.
/// </summary>
public class DeactivateForQuality : MonoBehaviour
{
	// Game Quality Variables
	
	// Lists of game objects that hold quality level. These will be shown and hidden as needed.
	private static GameObject[] midQualityObjects;
	
	/// <summary>
	/// Filled once in Start, so objects tagged later, or inactive at that moment, are never
	/// toggled.
	/// </summary>
	private static GameObject[] highQualityObjects;
	
	private void Start()
	{	
		// Location of mid and high quality graphics markers
		midQualityObjects = GameObject.FindGameObjectsWithTag("midQ");
		highQualityObjects = GameObject.FindGameObjectsWithTag("highQ");
	}
	
	private void FixedUpdate()
	{
		// Levels 0, 1 and 2 are handled; any other value changes nothing but is still recorded as
		// applied.
		int currentQuality = ACPrefsManager.GetQuality();
		// Only needs to do this stuff when the quality level has changed
		if (previousQuality != currentQuality)
		{
			// Low quality has been set.
			if (currentQuality == 0)
			{
				foreach (GameObject qualityObject in  midQualityObjects)
				{
					// Entries destroyed since Start compare equal to null and are skipped.
					if (qualityObject != null)
					{
						qualityObject.SetActive(false);
					}
				}
				foreach (GameObject qualityObject in  highQualityObjects)
				{
					if (qualityObject != null)
					{
						qualityObject.SetActive(false);
					}
				}
			}
			// Mid quality has been set.
			if (currentQuality == 1)
			{
				foreach (GameObject qualityObject in  midQualityObjects)
				{
					if (qualityObject != null)
					{
						qualityObject.SetActive(true);
					}
				}
				foreach (GameObject qualityObject in  highQualityObjects)
				{
					if (qualityObject != null)
					{
						qualityObject.SetActive(false);
					}
				}
			}
			// High quality has been set.
			if (currentQuality == 2)
			{
				foreach (GameObject qualityObject in  midQualityObjects)
				{
					if (qualityObject != null)
					{
						qualityObject.SetActive(true);
					}
				}
				foreach (GameObject qualityObject in  highQualityObjects)
				{
					if (qualityObject != null)
					{
						qualityObject.SetActive(true);
					}
				}
			}
			// Set up default for monitoring if quality level changes
			previousQuality = currentQuality;
		}
	}
	
	// Quality level Monitoring
	// Keeps track of quality...this is initialized to a number that will never be a valid quality level
	private int previousQuality = -23213;
}
