using UnityEngine;

public class staticscript : MonoBehaviour {
	
	[HideInInspector]
	public static bool goStatic = false;

	// Use this for initialization
	public void Start () {
		// Cleared on every Start, since a static field otherwise keeps its value across scene
		// loads.
		goStatic = false;
	}
	
}
