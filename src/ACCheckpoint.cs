using UnityEngine;

/// <summary>
/// Empty marker component for a checkpoint zone; its Update does nothing.
/// </summary>
public class ACCheckpoint : MonoBehaviour {

	// Update is called once per frame
	public void Update () {
	}
}
