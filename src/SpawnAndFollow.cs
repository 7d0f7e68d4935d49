/*
 * Sets up a race scene and then drives the follow camera. Start trims the camera's far plane and
 * culling layers by quality, finds the two tagged spawn points, optionally mirrors the track by
 * reversing the waypoint poses, and scatters powerup triggers over waypoints for each lap. It then
 * instantiates the player bike and makes it the follow target. RespawnPlayer and Update recreate
 * or reposition the rider and re-aim target. LateUpdate places the camera on the target each
 * frame, easing its rotation and pushing it forward during the countdown read from the shared
 * ranking component.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SpawnAndFollow : MonoBehaviour {
	
	/// <summary>
	/// When true, the waypoint mirroring in Start runs even if LevelMap does not report a mirrored
	/// level.
	/// </summary>
	public bool forceMirror = false;
	/// <summary>
	/// Instantiated once per scheduled powerup; it must carry a PowerupSpawner component, since
	/// Start calls SetLapToAppear and SetPowerup on it.
	/// </summary>
	public GameObject powerupPrefab;
	
	/// <summary>
	/// Transform the camera sits on in LateUpdate, which does nothing while it is null; Start,
	/// Update and RespawnPlayer set it.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Only used while isTargetRagdolling: the camera is pushed 80% of the way from target toward
	/// this point, then raised 3 units.
	/// </summary>
	public Transform targetLook;
	/// <summary>
	/// While true, LateUpdate stops easing the rotation and applies the targetLook offset; every
	/// spawn or respawn here resets it to false.
	/// </summary>
	public bool isTargetRagdolling = false;
	
	/// <summary>
	/// Update grows this toward 15 while goCam is set and shrinks it back toward 10 otherwise; the
	/// LateUpdate placement shown does not read it.
	/// </summary>
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	/// <summary>
	/// Slerp factor per second in LateUpdate: with 3 at 60 fps, each frame moves the rotation 3/60
	/// = 5% of the remaining way to the target's.
	/// </summary>
	public float rotationDamping = 3.0f;
	public float smooth;
	/// <summary>
	/// Prefab for every rider made here; online, both the local and the opponent rider come from
	/// it.
	/// </summary>
	public GameObject playerBike;
	public bool invertTiltCompensation = false;
	public bool debugMode = false;
	private bool isLocalPlayer = true;
	/// <summary>
	/// Powerups are shifted sideways on their waypoint by a random amount within plus or minus 20%
	/// of this width; with 1.0 that is -0.2 to 0.2 along the waypoint's local x axis.
	/// </summary>
	public float wayPointWidth = 1.0f;
	//LOD Clipping
	public float midClippingDistance = 900f;
	/// <summary>
	/// Far clip planes Start uses for quality 1 (mid) and quality 0 (low); quality 2 keeps the
	/// camera's own value.
	/// </summary>
	public float lowClippingDistance = 500f;

	//bike selection
	public int bikeIndex = 0;
	
	// Popupboys
	public int[] powerupPopulationsLapOne;
	/// <summary>
	/// Each index is a powerup type, used as the index into the spawned prefab's availablePowerups,
	/// and each value is how many of that type are placed for that lap; lap one uses the array
	/// above.
	/// </summary>
	public int[] powerupPopulationsLapTwo;
	public int[] powerupPopulationsLapThree;
	public int[] powerupPopulationsLapFour;
	
	/// <summary>
	/// Offline this is the bike root; online it is the bike's Cameras/Camera Regular child, which
	/// is why later code reaches the bike through transform.root.
	/// </summary>
	private GameObject instantiatedCar;
	/// <summary>
	/// spawn is where the local rider starts; spawn2 places the online opponent and is carried
	/// along with spawn when mirroring.
	/// </summary>
	private GameObject spawn;
	private GameObject spawn2;
	private ranking rankingScript;
	private pauseMenu pauseScript;
	
	// Go cam feature
	private static bool goCam = false;
	
	
	//used for correcting camera pos at countdown
	private float countdownOffset = 0.0f;
	
	private bool isMultiplayer;
	private	Camera thisCamera;

	
	// Use this for initialization
	public void Start () {
		// LateUpdate calls rankingScript every frame once a target exists, so a ranking component
		// must be in the scene.
		rankingScript = FindObjectOfType(typeof(ranking)) as ranking;
		pauseScript = FindObjectOfType(typeof(pauseMenu)) as pauseMenu;
		isMultiplayer = Constant.isMultiplayer;

		thisCamera = GetComponent<Camera>();

		//LOVD Clipping
		if (ACPrefsManager.GetQuality() == 2) {
			// do nothing
		}
		else if (ACPrefsManager.GetQuality() == 1) {
			// NameToLayer gives the layer index, 1 << index is its bit in the mask, and & ~bit
			// clears just that bit, so HighQ objects stop rendering.
			thisCamera.farClipPlane = midClippingDistance;
			camera.cullingMask &= ~(1 << LayerMask.NameToLayer("HighQ"));
		}
		else if (ACPrefsManager.GetQuality() == 0) {
			// Quality 0 drops both the MidQ and HighQ layers and uses the shortest far plane.
			thisCamera.farClipPlane = lowClippingDistance;
			camera.cullingMask &= ~(1 << LayerMask.NameToLayer("MidQ"));
			camera.cullingMask &= ~(1 << LayerMask.NameToLayer("HighQ"));
		}

		// Online, the creator starts at the Respawn tag and the joiner at Respawn1, so the two
		// clients put their own rider at different points; spawn2 is always the other one.
		if (isMultiplayer) {
			string spawnName = "Respawn1";
			string notSpawnName = "Respawn";
			if (Constant.AmICreator) {	
				spawnName = "Respawn";
				notSpawnName = "Respawn1";
			} else {
				spawnName = "Respawn1";
				notSpawnName = "Respawn";
			}
			
			spawn             = GameObject.FindWithTag(spawnName);
			spawn2            = GameObject.FindWithTag(notSpawnName);
		} else {
			// Offline, spawn is Respawn; Respawn1 is still looked up because mirroring reparents
			// spawn2 too.
			spawn             = GameObject.FindWithTag("Respawn");
			spawn2            = GameObject.FindWithTag("Respawn1");
		}
		
		//Waypoint placements for powerups
		GameObject waypointParent = GameObject.FindWithTag("Waypoints");
		// GetComponentsInChildren includes the parent's own Transform, so the loop below drops it
		// and keeps only the waypoints.
		Transform[] waypoints = waypointParent.GetComponentsInChildren<Transform>();
		List<Transform> goodWaypoints = new List<Transform>(); //waypoints where you can put a powerup
		
		foreach (Transform t in waypoints) {
			if (t != waypointParent.transform) {
				goodWaypoints.Add(t);
			}
		}
		
        // Mirroring gives waypoint i the pose of waypoint Count-1-i and turns it 180 degrees about
        // its up axis. Enemies and spawn points are parented to the waypoint nearest the spawn
        // meanwhile, so they follow that waypoint's move, then are unparented.
        if (LevelMap.IsMirrored() || forceMirror)
        {
			
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            // Poses are copied first because the swap below writes into the same list it reads
            // from.
            Vector3[] originalPos = new Vector3[goodWaypoints.Count];
            Quaternion[] originalRot = new Quaternion[goodWaypoints.Count];
			// Enemies are put back under this parent afterwards; at least one object tagged Enemy
			// must exist, since index 0 is read.
			Transform enemyParent = enemies[0].transform.parent;
			
			Debug.Log("original parent! " + enemyParent);
            float closestDistance = float.PositiveInfinity;
            int closestSpawn = 0;


            for (int i = 0; i < goodWaypoints.Count; i++)
            {
                originalPos[i] = goodWaypoints[i].position;
                originalRot[i] = goodWaypoints[i].rotation;
                // Finds the waypoint closest to the local spawn point; on a tie the earlier index
                // is kept.
                if (Vector3.Distance(goodWaypoints[i].position, spawn.transform.position) < closestDistance)
                {
                    closestDistance = Vector3.Distance(goodWaypoints[i].position, spawn.transform.position);
                    closestSpawn = i;
                }
            }

			for (int j = 0; j < enemies.Length; j++) {
				Debug.Log("THIS ENEMY IS NAMED " + enemies[j]);
				ACComputerControl computerControl = enemies[j].GetComponent<ACComputerControl>();

				// Cops and cars keep their place; only other enemies ride along with the nearest
				// waypoint.
				if (!computerControl.isCop && !computerControl.isCar) {
					enemies[j].transform.parent = goodWaypoints[closestSpawn];
				}
			}

			// Both spawn points ride with the same waypoint, so they keep their pose relative to
			// it while it is moved and turned.
			spawn.transform.parent = goodWaypoints[closestSpawn];
			spawn2.transform.parent = goodWaypoints[closestSpawn];

            for (int i = 0; i < goodWaypoints.Count; i++)
            {
                // Example with 10 waypoints: index 0 takes the old pose of 9, index 1 that of 8,
                // and so on, so the order of the course is reversed.
                goodWaypoints[i].position = originalPos[goodWaypoints.Count - 1 - i];
                goodWaypoints[i].rotation = originalRot[goodWaypoints.Count - 1 - i];
                // Rotating about its own position leaves the point in place and only makes it face
                // the other way.
                goodWaypoints[i].RotateAround(goodWaypoints[i].position, goodWaypoints[i].up, 180f);
            }

			spawn.transform.parent = null;
			spawn2.transform.parent = null;

			// Every enemy, moved or not, ends up under the original parent.
			for (int k = 0; k < enemies.Length; k++) {
				enemies[k].transform.parent = enemyParent;
				Debug.Log("final parent! " + enemies[k].transform.parent);
				Debug.Log("what asfsdfsdsf: " + enemyParent);
			}
        }

		// spawn random powerups here
		if (ACPrefsManager.GetQuality() != 0) {
			// usedP marks waypoints already holding a powerup for this lap, so no two powerups of
			// one lap share a waypoint; each lap gets a fresh array, so different laps may reuse a
			// waypoint.
			bool[] usedP = new bool[goodWaypoints.Count];
			int lapUse = 1;
			// LAP 1
			for (int powerTypeOne = 0; powerTypeOne < powerupPopulationsLapOne.Length; powerTypeOne++) {
				for (int j = 0; j < powerupPopulationsLapOne[powerTypeOne]; j++) {
					// Integer Random.Range excludes the upper bound, so indices run from 5 to
					// Count-6 and the first and last five waypoints never get a powerup; with 40
					// waypoints that is 5..34, 30 slots. The retry loop only ends on a free slot,
					// so a lap's total must stay at or below Count-10.
					int theRandom = Random.Range(5, goodWaypoints.Count-5);
					if (usedP[theRandom] == true) {
						while (usedP[theRandom] == true) {
							//get new random
							theRandom = Random.Range(5, goodWaypoints.Count-5);
						}
					} 
					usedP[theRandom] = true;
					
					GameObject thatPowerup = Instantiate(powerupPrefab, goodWaypoints[theRandom].position, goodWaypoints[theRandom].rotation) as GameObject;
					PowerupSpawner powerScript = thatPowerup.GetComponent<PowerupSpawner>();
					// Parenting to the waypoint and then setting localPosition puts the powerup on
					// the waypoint, offset along the waypoint's own x axis; unparenting afterwards
					// keeps that world position.
					thatPowerup.transform.parent = goodWaypoints[theRandom];
					float randomOffsetX = Random.Range(wayPointWidth * -0.2f, wayPointWidth * 0.2f);
					Vector3 randomVec3 = new Vector3(randomOffsetX, 0, 0);
					thatPowerup.transform.localPosition = randomVec3;
					thatPowerup.transform.parent = null;
					// The spawned PowerupSpawner keeps its powerup hidden until ranking reports
					// this lap, and destroys itself once that lap is passed.
					powerScript.SetLapToAppear(lapUse);
					powerScript.SetPowerup(powerTypeOne);
				}
			}
			
			// LAP 2
			usedP = new bool[goodWaypoints.Count];
			// Same placement as lap one, using powerupPopulationsLapTwo.
			lapUse = 2;
			for (int powerTypeTwo = 0; powerTypeTwo < powerupPopulationsLapTwo.Length; powerTypeTwo++) {
				for (int j = 0; j < powerupPopulationsLapTwo[powerTypeTwo]; j++) {
					int theRandom = Random.Range(5, goodWaypoints.Count-5);
					if (usedP[theRandom] == true) {
						while (usedP[theRandom] == true) {
							//get new random
							theRandom = Random.Range(5, goodWaypoints.Count-5);
						}
					} 
					usedP[theRandom] = true;
					
					GameObject thatPowerup = Instantiate(powerupPrefab, goodWaypoints[theRandom].position, goodWaypoints[theRandom].rotation) as GameObject;
					PowerupSpawner powerScript = thatPowerup.GetComponent<PowerupSpawner>();
					thatPowerup.transform.parent = goodWaypoints[theRandom];
					float randomOffsetX = Random.Range(wayPointWidth * -0.2f, wayPointWidth * 0.2f);
					Vector3 randomVec3 = new Vector3(randomOffsetX, 0, 0);
					thatPowerup.transform.localPosition = randomVec3;
					thatPowerup.transform.parent = null;
					powerScript.SetLapToAppear(lapUse);
					powerScript.SetPowerup(powerTypeTwo);
				}
			}

			// LAP 3
			usedP = new bool[goodWaypoints.Count];
			// Same placement again for lap three.
			lapUse = 3;
			for (int powerTypeThree = 0; powerTypeThree < powerupPopulationsLapThree.Length; powerTypeThree++) {
				for (int j = 0; j < powerupPopulationsLapThree[powerTypeThree]; j++) {
					int theRandom = Random.Range(5, goodWaypoints.Count-5);
					if (usedP[theRandom] == true) {
						while (usedP[theRandom] == true) {
							//get new random
							theRandom = Random.Range(5, goodWaypoints.Count-5);
						}
					} 
					usedP[theRandom] = true;
					
					GameObject thatPowerup = Instantiate(powerupPrefab, goodWaypoints[theRandom].position, goodWaypoints[theRandom].rotation) as GameObject;
					PowerupSpawner powerScript = thatPowerup.GetComponent<PowerupSpawner>();
					thatPowerup.transform.parent = goodWaypoints[theRandom];
					float randomOffsetX = Random.Range(wayPointWidth * -0.2f, wayPointWidth * 0.2f);
					Vector3 randomVec3 = new Vector3(randomOffsetX, 0, 0);
					thatPowerup.transform.localPosition = randomVec3;
					thatPowerup.transform.parent = null;
					powerScript.SetLapToAppear(lapUse);
					powerScript.SetPowerup(powerTypeThree);
				}
			}

			// LAP 4
			usedP = new bool[goodWaypoints.Count];
			// Same placement again for lap four.
			lapUse = 4;
			for (int powerTypeFour = 0; powerTypeFour < powerupPopulationsLapFour.Length; powerTypeFour++) {
				for (int j = 0; j < powerupPopulationsLapFour[powerTypeFour]; j++) {
					int theRandom = Random.Range(5, goodWaypoints.Count-5);
					if (usedP[theRandom] == true) {
						while (usedP[theRandom] == true) {
							//get new random
							theRandom = Random.Range(5, goodWaypoints.Count-5);
						}
					} 
					usedP[theRandom] = true;
					
					GameObject thatPowerup = Instantiate(powerupPrefab, goodWaypoints[theRandom].position, goodWaypoints[theRandom].rotation) as GameObject;
					PowerupSpawner powerScript = thatPowerup.GetComponent<PowerupSpawner>();
					thatPowerup.transform.parent = goodWaypoints[theRandom];
					float randomOffsetX = Random.Range(wayPointWidth * -0.2f, wayPointWidth * 0.2f);
					Vector3 randomVec3 = new Vector3(randomOffsetX, 0, 0);
					thatPowerup.transform.localPosition = randomVec3;
					thatPowerup.transform.parent = null;
					powerScript.SetLapToAppear(lapUse);
					powerScript.SetPowerup(powerTypeFour);
				}
			}			
		}
		
		// Without a Respawn-tagged spawn, no rider is created here; Update retries the tag each
		// frame and places the rider when it appears.
		if (spawn != null) {
			if (isMultiplayer) {
				// Online, both riders are made from playerBike: this side's "MyPlayer" at its spawn and
				// the other side's "OpponentPlayer" at the other one, which is not the local player
				// (it leaves the camera alone); the follow target becomes MyPlayer's "Camera Regular"
				// child rather than the bike root.
				(Instantiate (playerBike, spawn.transform.position, spawn.transform.rotation) as GameObject).name = "MyPlayer";
				GameObject opponent = Instantiate (playerBike, spawn2.transform.position, spawn2.transform.rotation) as GameObject;
				opponent.name = "OpponentPlayer";
				opponent.GetComponent<ACPlayer>().SetToLocalPlayer(false);
				instantiatedCar = GameObject.Find("MyPlayer").transform.FindChild("Cameras").transform.FindChild("Camera Regular").gameObject;
			} else {
				instantiatedCar = Instantiate (playerBike, spawn.transform.position, spawn.transform.rotation) as GameObject;
			}
			// Clears the waypoints on the Car component of the rider just chosen as the target
			// (online the target is a child of it).
			instantiatedCar.transform.root.GetComponent<Car>().ClearWaypoints();
			target = instantiatedCar.transform;
			isTargetRagdolling = false;
		}
	}


	/// <summary>
	/// Creates a fresh rider 2.5 units above destination, makes it the camera target and returns
	/// the follow object: the bike root offline, its Camera Regular child online. Online the new
	/// rider is named MyPlayer, the name Update and ranking look up.
	/// </summary>
	public GameObject RespawnPlayer(Transform destination) {

		if (isMultiplayer) {

			// You're respawning yourself in new position
			GameObject newlyCreatedPlayer = Instantiate (playerBike, destination.position + Vector3.up*2.5f, destination.rotation) as GameObject;
			newlyCreatedPlayer.name = "MyPlayer";
			instantiatedCar = newlyCreatedPlayer.transform.FindChild("Cameras").transform.FindChild("Camera Regular").gameObject;
		} else {
			instantiatedCar = Instantiate (playerBike, destination.position + Vector3.up*2.5f, destination.rotation) as GameObject;
		}

		Debug.Log("We recreated the player");
		target = instantiatedCar.transform;
		isTargetRagdolling = false;

		// Marks the new rider as just respawned so its attack does not reload right away (online
		// the target is a child of the rider, so the attack is looked up from its root).
		instantiatedCar.transform.root.GetComponentInChildren<ACAttack>().SetRespawned(); // stops player from instantly reloading

		return instantiatedCar;
	}
	
	// Update is called once per frame
	public void Update () {
		// Runs only while no spawn has been found. Online, the existing MyPlayer object is moved
		// to the spawn instead of making a new one.
		if (spawn == null) {
			spawn          = GameObject.FindWithTag("Respawn");
			if (spawn != null) {
				if (isMultiplayer) {
					GameObject.Find("MyPlayer").transform.position = spawn.transform.position;
					GameObject.Find("MyPlayer").transform.rotation = spawn.transform.rotation;
					instantiatedCar = GameObject.Find("MyPlayer").transform.FindChild("Cameras").transform.FindChild("Camera Regular").gameObject;
				} else {
					instantiatedCar = Instantiate (playerBike, spawn.transform.position, spawn.transform.rotation) as GameObject;
				}
				Debug.Log("We created the player");
				target = instantiatedCar.transform;
				isTargetRagdolling = false;
			}
		}


		// distance climbs by 0.04 per frame toward 15 while goCam is set and falls by 0.02 per
		// frame back to about 10 otherwise; going from 10 to 15 takes 125 frames.
		if (goCam) {
			if (distance < 15.0f) {
				distance+=0.04f;
			} 
		} else {
			if (distance > 10.0f) {
				distance+=-0.02f;
			}
		}
	}
	
	public void LateUpdate () {

		// Nothing happens until a rider has been made.
		if (!target)
			return;

		if (!isTargetRagdolling) {

			// Calculate the current rotation angles
			Quaternion targetRotation = target.rotation;
			// Slerp by rotationDamping*deltaTime eases toward the bike's rotation; the roll (z) is
			// dropped below so the camera stays level sideways.
			Vector3 curAngles = Quaternion.Slerp (transform.rotation, targetRotation, rotationDamping * Time.deltaTime).eulerAngles;
			
			// Convert the angle into a rotation
			transform.rotation = Quaternion.Euler (curAngles.x, curAngles.y, 0);
		}
		// The camera sits exactly on the target point; the offsets below are added to it.
		transform.position = target.position;
		// Offline, or online once two players are counted, the countdown offset is applied.
		if (!Constant.isMultiplayer || rankingScript.AreOpponentsPresent()) {
			// keeps players in position for countdown, also corrects for slerp
			if (rankingScript.IsDoingCountdown()) {
				// During the countdown the offset grows by 0.4 units per second along the target's
				// forward axis, reaching 1.2 after the 3 second countdown; afterwards it shrinks
				// at the same rate to 0.
				countdownOffset += Time.deltaTime*0.40f;
			} else {
				countdownOffset -= Time.deltaTime*0.40f;
				if (countdownOffset < 0.0f)
					countdownOffset = 0.0f;
			}
			transform.position += countdownOffset*target.transform.forward;
			
			// end countdown stuff.
			if (isTargetRagdolling && targetLook != null && target != null) {
				transform.position += 0.8f*(targetLook.position - target.position);
				transform.position += new Vector3 (0, 3, 0);
			}
		}
	}


}
