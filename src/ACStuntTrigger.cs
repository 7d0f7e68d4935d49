using UnityEngine;

/// <summary>
/// Spawns pickupPrefab once, as a child at localSpawnPoint, the first physics step the race is on
/// lapToSpawnPickup.
/// </summary>
public class ACStuntTrigger : MonoBehaviour 
{
	//PUBLIC VARIABLES
	public GameObject pickupPrefab; //the prefab we want to spawn at the given location
	public int lapToSpawnPickup = 1; //which lap we want to spawn the pickup at
	public Vector3 localSpawnPoint = Vector3.zero; //the position the pickup will be spawned within this game object
	
	//PRIVATE VARIABLES
	private ranking rankScript; //the ranking script to determine if we are in the correct lap
	private bool jobDone = false; //if we've completed our job
	
	//INITIALIZATION
	public void Start()
	{
		//find the ranking script - used to determine lap
		rankScript = FindObjectOfType(typeof(ranking)) as ranking;
		
		// Without a prefab the trigger is disabled for good, so Instantiate is never given null.
		if(pickupPrefab == null) //no object to spawn, mark it as job done
		{
			jobDone = true;
		}
	}
	
	public void FixedUpdate()
	{
		// Requires a ranking object in the scene; the check is for equality, so if the lap is
		// missed it never spawns later.
		if(!jobDone && rankScript.GetLap() == lapToSpawnPickup) //are we on the correct lap and jobDone isn't true
		{
			//spawn object at given location
			GameObject spawnedObject = Instantiate(pickupPrefab, transform.position, transform.rotation) as GameObject;
			spawnedObject.transform.parent = transform;
			// The position is set after parenting so localSpawnPoint is read in this object's
			// space.
			spawnedObject.transform.localPosition = localSpawnPoint;
			jobDone = true; //mark job done
		}
	}
}
