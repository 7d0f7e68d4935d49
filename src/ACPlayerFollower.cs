using UnityEngine;


public class ACPlayerFollower : MonoBehaviour {

	public Vector3 offset;
	private GameObject playerObject;
	// Use this for initialization
	public void Start () {
		playerObject = GameObject.FindGameObjectWithTag ("player");	
	}
	
	// Update is called once per frame
	public void Update () {
		// Destroyed objects compare as null, so a removed player is searched for again.
		if (playerObject == null) {
			//Respawn happened, find the new player object
			playerObject = GameObject.FindGameObjectWithTag ("player");	
		}
		// The search may find nothing; the object then stays put.
		if (playerObject != null) {
			//has a player object
			gameObject.transform.position = playerObject.transform.position + offset;
		}
	}
}
