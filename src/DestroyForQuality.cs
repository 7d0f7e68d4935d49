using UnityEngine;

public class DestroyForQuality : MonoBehaviour
{
	// The quality levels that this object can exist in.
	public bool[] qualityLevels;
	
	// Destroys this object if it is not allowed at the current quality level.
	private void Start()
	{
		if (qualityLevels.Length > 0)
		{
			// The current quality level indexes the array, so it needs an entry for every level
			// that can be returned or this throws. An empty array keeps the object at every level.
			if (!qualityLevels[ACPrefsManager.GetQuality()])
			{
				// Removed in Start, so the object never runs a frame at a disallowed level.
				GameObject.Destroy(base.gameObject);
			}
		}
	}
	
	private void Update()
	{
	}
}
