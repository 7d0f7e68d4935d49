using UnityEngine;

public class resetcar : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.R)){//pressing R resets the car if they get stuck
			// Fixed reset position for one track layout; it does not use the spawn or waypoints.
			transform.position = new Vector3(1449, 5, 520); //y-axis should always be 5
			transform.rotation = Quaternion.identity;//rotation value is all 0
		}
	}
}
