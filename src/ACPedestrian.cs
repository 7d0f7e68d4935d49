using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof (Rigidbody))]
public class ACPedestrian : MonoBehaviour {

	public GameObject waypointContainer;
	public GameObject ragdollPrefab;
	public GameObject modelPrefab;
	public Material modelMaterial;
	public bool forwards = true;
	public int startingWaypoint;
	public float walkSpeed = 1.5f;
	public float turnSpeed = 1.0f;
	
	int currentWaypoint;
	List<Transform> waypoints = new List<Transform>();
	
	Animation animationControl;
	SkinnedMeshRenderer skinnedMeshRenderer;
	bool isDead;
	
	public void Awake()
	{
		//get the waypoints
		GetWaypoints();
		
		//set the waypoint
		currentWaypoint = startingWaypoint;
		
		//these values should match the asset pack
		Vector3 position = transform.position + new Vector3(0, -.95f, 0);
		// The model sits 0.95 below this object and is turned 180 degrees about Y to face along
		// its forward.
		Quaternion rotation = transform.rotation * Quaternion.Euler(0,180,0);

		//create the model
		GameObject go = Instantiate(modelPrefab,  position, rotation) as GameObject;
		
		//parent the model to this with the collider
		go.transform.parent = transform;
		
		foreach(SkinnedMeshRenderer smr in go.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			//set the material
			smr.material = modelMaterial;
		}
		
		//get a handle to the animation component
		animationControl = GetComponentInChildren<Animation>();
		
		skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		
		//start them walking around
		animationControl.Play("walk");
	}
	
	/// <summary>
	/// Route order is the order GetComponentsInChildren returns; every child must have a renderer
	/// or this throws.
	/// </summary>
	public void GetWaypoints()
	{
		//get all the transforms
		Transform[] transforms = waypointContainer.GetComponentsInChildren<Transform>();
		
		//reset the list
		waypoints.Clear();
		
		foreach(Transform tf in transforms)
		{
			//the transforms included the parent
			if(tf != waypointContainer.transform)
			{
				//with renderer not enabled
				tf.renderer.enabled = false;
				
				//add the transforms that are waypoints
				waypoints.Add(tf);
			}
		}
	}
	
	///grab next target whenever the pedestrian hits the trigger attached
	public void OnTriggerEnter(Collider other)
	{
		//are we grabbing the right waypoint?
		if(IsCurWayValid() && waypoints[currentWaypoint].collider == other)
		{
			// Stepping past either end makes the index invalid, and FixedUpdate then stops
			// walking; the route does not wrap.
			if(forwards)
				currentWaypoint++;
			else
				currentWaypoint--;
		}
	}
	
	public void OnCollisionEnter(Collision other)
	{
		// Only hits from bodies with a Rigidbody kill; isDead keeps a second contact from spawning
		// another ragdoll.
		if(other.rigidbody != null && !isDead)
		{
			isDead = true;
			
			Ragdoll();
		}
	}
	
	public void Ragdoll()
	{
		// Same 0.95 drop as the model in Awake, so the ragdoll appears where the model stood.
		GameObject go = Instantiate(ragdollPrefab, transform.position - new Vector3(0,.95f,0), transform.rotation) as GameObject;
		
		foreach(SkinnedMeshRenderer smr in go.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			//set the material
			smr.material = modelMaterial;
		}
		
		skinnedMeshRenderer.enabled = false;
		
		// Deactivating stops FixedUpdate and further trigger or collision events.
		this.gameObject.SetActive(false);
	}
	
	public void FixedUpdate()
	{
		//if this waypoint isn't bound by the list then return
		if(!IsCurWayValid() || isDead)
			return;
		
		NavigateTowardsWaypoint();
	}
	
	public void NavigateTowardsWaypoint()
	{
		RaycastHit hitInfo;
		
		int layerMask = 1 << LayerMask.NameToLayer("Pedestrian");
		// The mask hits every layer except Pedestrian, so the ray skips pedestrian colliders.
		layerMask =~ layerMask;
		// With no ground below, the pedestrian neither moves nor turns this step.
		if(Physics.Raycast(transform.position, -Vector3.up, out hitInfo, Mathf.Infinity, layerMask))
		{
			//snap to the floor
			rigidbody.position = hitInfo.point + new Vector3(0,1,0);
	
			Vector3 forward = this.transform.forward * walkSpeed;
			
			// Inside FixedUpdate deltaTime is the fixed step, so 1.5 units/s at 0.02 s moves 0.03
			// per step.
			rigidbody.position += forward * Time.deltaTime;
			
			/* Rotation Code Start 
			 * 
			 * Rotation code is adapted from http://answers.unity3d.com/questions/523015/how-do-i-rotate-only-on-the-y-axis-towards-the-nex.html
			 * 
			 * Application note: May push character off waypoint during big direction changes because of a look rotation solution.
			 */
			Transform target = waypoints[currentWaypoint];
			// The target is flattened to this height so the turn is only about Y.
			Vector3 targetDir = new Vector3(target.position.x, this.transform.position.y, target.position.z) - this.transform.position;
			targetDir.Normalize(); 
			
			Quaternion current = new Quaternion(0,0,0,0);
			Quaternion targetRot = new Quaternion(0,0,0,0);
			current.SetLookRotation(transform.forward);
				
			targetRot.SetLookRotation(targetDir);		
			
			// turnSpeed is degrees per physics step; 1.0 at 0.02 s is 50 degrees per second.
			rigidbody.rotation = Quaternion.RotateTowards(current, targetRot, turnSpeed);
			/* Rotation Code End*/
		}
	}
	
	public bool IsCurWayValid()
	{
		//if this is outside the range of the list
		return currentWaypoint > -1 && currentWaypoint < waypoints.Count;
	}
}
