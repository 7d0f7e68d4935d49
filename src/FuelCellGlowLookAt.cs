using UnityEngine;

/// <summary>
/// Turns to face the main camera each frame, but only while visible.
/// </summary>
public class FuelCellGlowLookAt : MonoBehaviour {
	// Update is called once per frame
	public void Update () {
		transform.LookAt(Camera.main.transform);
	}

	// To Optimize Out of Camera View
	public void OnBecameVisible() {
	    enabled = true;
	}
	
	// To Optimize Out of Camera View
	public void OnBecameInvisible() {
	    enabled = false;
	}
}
