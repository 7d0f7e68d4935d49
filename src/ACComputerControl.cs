/*
 * Drives a computer-controlled rival (bike, car or cop) along a chain of waypoint transforms, and
 * can switch it to riding beside the player on whichever side is free. Each frame, Update checks
 * pause, countdown and crash state and decides whether to start or stop targeting the player. It
 * then moves the vehicle toward the current waypoint through NavigateTowardsWaypoint, or steers
 * and lerps it toward a point beside the player. Trigger callbacks advance currentWaypoint and lap
 * as waypoint colliders are entered, while collision callbacks track the road normal and push the
 * vehicle off walls. The player's leftEnemy and rightEnemy slots are shared state: this component
 * claims one and releases it when it stops targeting, crashes, respawns or reaches the end of its
 * route. Start has to run before Update, since it finds the ranking and pause objects, loads
 * waypoints and spawns the ragdoll pair that Ragdoll later places.
 */
using UnityEngine;
using System.Collections.Generic;


public class ACComputerControl : MonoBehaviour {

	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;
	public Transform centerOfMass;
	public Transform rearContactPatch;
    /// <summary>
    /// Seconds the vehicle must stay rolled past 80 degrees before CheckIfVehicleIsFlipped rights
    /// it.
    /// </summary>
    public float resetTime = 5.0f;
    public GameObject waypointContainer;

    /// <summary>
    /// When set, NavigateTowardsWaypoint picks its speed cap from how far this vehicle's waypoint
    /// count is from the ranking's checkpoint count, instead of the flat waypointMaxSpeed.
    /// </summary>
    public bool catchUp = true;
    public bool canTargetPlayer = true;
    /// <summary>
    /// Distance along the player's right axis at which the target point beside the player is placed
    /// while targeting.
    /// </summary>
    public float attackOffset = 1.5f;
    /// <summary>
    /// Player speed in km/h, as GetSpeed measures it, below which an active chase is dropped;
    /// starting a chase uses a separate local threshold in Update.
    /// </summary>
    public float minimumTargetSpeed = 100f;
    /// <summary>
    /// Copied into currentWaypoint in Start, so a racer can begin partway along the route.
    /// </summary>
    public int startingWaypoint;

    public bool isCop = false;
    /// <summary>
    /// Spawn pose captured in Start so Respawn can return a cop there; copKilledPlayer marks a cop
    /// whose targeted player went inactive, and it is cleared once the player is active again.
    /// </summary>
    private Vector3 copStarterPosition;
    private Quaternion copStarterRotation;
    private bool copKilledPlayer = false;

    public bool isCar = false;
    public bool isActive = false;
    public bool doLaps = false;
    public GameObject ragdollRider;
    public GameObject ragdollBike;
    public Rigidbody ragdollBody;
    public Rigidbody bikeBody;
    /// <summary>
    /// Multipliers applied to the player's rigidbody velocity when Ragdoll launches the rider and
    /// bike bodies.
    /// </summary>
    public float ragdollBodyBoost = 7f;
    public float ragdollBikeBoost = 7f;
    public float ragdollDrag = 0.1f;
    /// <summary>
    /// Rider ragdoll pose, refreshed each Update while not crashed, so Ragdoll places the rider
    /// where the bike was on the last uncrashed frame.
    /// </summary>
    private Vector3 vRagdollPosition;
    private Quaternion qRagdollRotation;

    /// <summary>
    /// Children of waypointContainer in the order GetComponentsInChildren returns them, with the
    /// container itself excluded.
    /// </summary>
    private List<Transform> waypoints = new List<Transform>();
    /// <summary>
    /// Starts at 1. Because currentWaypoint keeps counting across laps, currentWaypoint -
    /// waypoints.Count*(lap-1) gives the index within the track.
    /// </summary>
    private int lap = 1;    
    private WheelFrictionCurve wfc;
    /// <summary>
    /// One list per lap holding the track indices already counted in that lap, so OnTriggerEnter
    /// does not count the same waypoint twice.
    /// </summary>
    private List<List<int>> passedWaypoints = new List<List<int>>();
    /// <summary>
    /// Scaled by deltaTime in NavigateTowardsWaypoint to give the fraction of the heading error
    /// corrected each frame.
    /// </summary>
    private float steeringSpeed = 2f;

    private float[] engineForceValues;         
    private float[] gearSpeeds;     
    /// <summary>
    /// Accumulates the time spent flipped and resets to zero when the vehicle is upright.
    /// </summary>
    private float resetTimer;
    private PlayerSkinManager playerSkinManager;

    /// <summary>
    /// Cumulative waypoint counter. With 10 waypoints and lap 2, a value of 13 refers to
    /// waypoints[3].
    /// </summary>
    private int currentWaypoint;
    private System.Array checkpointID;
    /// <summary>
    /// Scale of the random delay between automatic stunts; resetTrickCountdown picks 0.5 to 1.5
    /// times this value.
    /// </summary>
    public float randomTrickPatience = 15f;
    private GameObject playerObject;
    private ACPlayer playerScript;
    private pauseMenu pauseMenuObject;
    private ACEnemy enemyScript;
    private ranking rankScript;
    /// <summary>
    /// Track index of the waypoint most recently passed, read by GetTrackWaypoint and GetWayDist.
    /// </summary>
    private int trackCheckpoint;
    /// <summary>
    /// Set once the last waypoint of a non-looping route is reached; NavigateTowardsWaypoint then
    /// only keeps the vehicle grounded.
    /// </summary>
    private bool stopMoving;
    /// <summary>
    /// True while the player's root object is inside one of this object's triggers; starting a
    /// chase requires it.
    /// </summary>
    private bool withinDangerZone=false;
    private float steer;
    /// <summary>
    /// Seconds until the next automatic stunt. The value -100 marks a stunt in progress.
    /// </summary>
    private float trickCountdown;
    /// <summary>
    /// Last accepted road contact normal, used as the up axis for wall-bounce corrections.
    /// </summary>
    private Vector3 roadNormal = Vector3.up;
    public float rotationCorrectionFactor = 1.0f;
    public float minimumRotationFromWall = 90f;
    public float positionCorrectionDistance = 1.0f;
    public float speedReductionFactor = 0.2f;
    public float crashDragTime = 0.5f;
    public float velAccel = 10.0f;
    public bool onFire = false;
    private GameObject thisBikeRagdoll;
    private ACRagBikeController bikeController;
    private GameObject thisPlayerRagdoll;
    private ACRagdollController bodyController;
    private bool ragdollBikeIsSet;
    public GameObject physics;
    public Transform targetVis;
    public float waypointOffset;
    private bool isTargetingPlayer = false;
    public float waypointMaxSpeedAhead = 50f;
    public float waypointMaxSpeedBehind = 150f;
    public float waypointAcceleration = 10f;
    public float waypointMaxSpeed = 65f;
    
    /// <summary>
    /// Forward speed in units per second, applied by moving the transform directly rather than
    /// through the rigidbody.
    /// </summary>
    private float vel;
    private float maxSpeed;
    private Quaternion curRot;
    /// <summary>
    /// Target heading stepped toward the waypoint's local Y angle, and reset to the current heading
    /// after a wall bounce.
    /// </summary>
    private float yaw;
    
    /// <summary>
    /// Set for one frame when a chase is dropped, so that the next waypoint step turns by min(1,
    /// steeringSpeed) of the heading error instead of a deltaTime-scaled slice.
    /// </summary>
    private bool stoppedEngaging;
    
    /* Returns the physical rider body */
    public GameObject GetRagdollBody()
    {
        // Returns the object of the first Rigidbody inside the rider ragdoll. That ragdoll is
        // instantiated in Start only when isCar is false.
        return thisPlayerRagdoll.gameObject.GetComponentInChildren<Rigidbody>().gameObject;
    }
    
    /// <summary>
    /// Wraps the lap-cumulative counter onto the track with a modulo. With 10 waypoints,
    /// currentWaypoint 19 and farAhead 2, it returns waypoints[1].
    /// </summary>
    public Transform GetWaypointAhead(int farAhead)
    {
        return waypoints[(currentWaypoint + farAhead) % waypoints.Count];
    }

    /// <summary>
    /// Called on every frame of physical contact. Road surfaces only update roadNormal; bullets
    /// crash the enemy; every other non-player contact is treated as a wall and passed to
    /// BounceOffWall.
    /// </summary>
    public void OnCollisionStay(Collision collision)
    {
        if (collision.contacts.Length == 0)
        {
            return; //no contacts, nevermind
        }
        var surface = collision.gameObject.GetComponent<RoadSurface>();
        // The new normal is accepted only within 20 degrees of the current one, so the value
        // drifts with the road instead of jumping to a steep contact.
        if (surface)
        {
            //over road surface, so we update road normal
            if (Vector3.Angle(collision.contacts[0].normal, roadNormal) < 20.0f)
            {
                //we don't allow wild swings in road normals
                roadNormal = collision.contacts[0].normal;
            }
            return;
        }
        
        // Until Update has found the player, wall and bullet contacts are ignored.
        if (playerScript == null)
        {
            return;
        }
        
        if (enemyScript && !enemyScript.HasCrashed())
        {
            if (collision.gameObject.tag=="Bullet")
            {
                if (collision.gameObject.name == "FlameThrower")
                    onFire = true;

                enemyScript.Crash();
            }
        }

        // The push direction is chosen so BounceOffWall moves the vehicle away from the contact.
        // It stays -right when the contact point lies at or right of centre, and becomes +right
        // when it lies to the left. While targeting, the held slot decides instead, and the left
        // slot pushes along +right.
        var normal = -transform.right; //hitting wall on left side

        if (collision.gameObject.tag != "player")
        {
            if (collision.gameObject.tag!="player" && isTargetingPlayer)
            {
                if (playerScript.leftEnemy == gameObject)
                {
                    normal = transform.right;
                }
            }
            else if (transform.InverseTransformDirection(collision.contacts[0].point - transform.position).x < 0)
            {
                //wall hit on right
                normal = transform.right;
            }
            // Normalizes roadNormal in place and makes normal perpendicular to it, so the position
            // push stays in the road plane.
            Vector3.OrthoNormalize(ref roadNormal, ref normal);
            BounceOffWall(normal);
        }

    }
    
    /// <summary>
    /// When a bike is within attack distance and holds a slot beside the player, the player's Car
    /// is bounced away and this vehicle only detaches and resets yaw. Otherwise it turns half-way
    /// toward the current waypoint, limits its deviation from the waypoint's forward to 10 degrees,
    /// levels onto the road normal and shifts by positionCorrectionDistance.
    /// </summary>
    private void BounceOffWall(Vector3 normal)
    {
        if (playerScript == null)
        {
            return;
        }
        
        // isCar is tested first because enemyScript is only looked up for bikes.
        if (!isCar && Vector3.Distance(playerObject.transform.position, transform.position) < enemyScript.m_AttackDistance)
        {
            if (playerScript.rightEnemy == gameObject)
            {
                // The right-slot enemy pushes the player along its -right, away from this vehicle;
                // the left slot pushes along +right.
                playerObject.GetComponent<Car>().BounceOffWall(-1f*playerObject.transform.right);
                yaw = transform.eulerAngles.y;
                transform.parent = null;
                return;
            }
            
            if (playerScript.leftEnemy == gameObject)
            {
                playerObject.GetComponent<Car>().BounceOffWall(playerObject.transform.right);
                yaw = transform.eulerAngles.y;
                transform.parent = null;
                return;
            }
        }

        

        
        //correct rotation; a cop without waypoints has no path to turn to
        int curWayOnTrack = currentWaypoint - (waypoints.Count * (lap - 1));
        float angleAboutY = waypoints.Count == 0 ? 0f : AngleAroundAxis(transform.forward, waypoints[curWayOnTrack].position - rigidbody.position, transform.up);
        float angleCorrectionCoef = 0.5f;
        // Turns by half of the heading error toward the waypoint: 30 degrees off becomes 15
        // degrees off.
        transform.RotateAround(rigidbody.position, roadNormal, angleAboutY * angleCorrectionCoef);

        float angleFromPath = waypoints.Count == 0 ? 0f : AngleAroundAxis(transform.forward, waypoints[curWayOnTrack].forward, roadNormal);

        //adjust the collision angle so the vehicle always collides at an angle relative to how the vehicle should be going; this creates a better situation for bouncing
        if (Mathf.Abs(angleFromPath) > 10f)
        {
            // Leaves exactly 10 degrees of deviation on the same side. For example, 25 degrees
            // rotates by 15, and -25 rotates by -15.
            if (angleFromPath < 0)
            {
                transform.RotateAround(rigidbody.position, roadNormal, angleFromPath+10f);
            }
            else
            {
                transform.RotateAround(rigidbody.position, roadNormal, angleFromPath-10f);
            }
        }
        
        // Rotates about the axis perpendicular to both up vectors by the angle between them, so
        // transform.up ends aligned with roadNormal.
        float angleAboutSide = Vector3.Angle(transform.up, roadNormal);
        Vector3 bikeSide = Vector3.Cross(transform.up, roadNormal);
        transform.RotateAround(rigidbody.position, bikeSide, angleAboutSide);

        //position correction
        transform.position += (normal * positionCorrectionDistance);
        
        //stop following the road since it doesn't go that way
        transform.parent = null;

        //update target yaw so they don't immediately correct
        yaw = transform.eulerAngles.y;
    }

    /// <summary>
    /// Cars have no ACEnemy, so they report as never crashed.
    /// </summary>
    public bool HasCrashed()
    {
        if (enemyScript)
            return enemyScript.HasCrashed();
        else
            return false;
    }

    /// <summary>
    /// Handles player proximity, bullets, stunt triggers and waypoint colliders in that order. Cops
    /// stop before the stunt and waypoint steps.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        //player has come within trigger, so they are in dangerzone
        if (other.transform.root.tag == "player" && !isCar)
        {
            // Only bikes enter the danger zone, though OnTriggerExit clears the flag for any
            // vehicle.
            withinDangerZone = true;
        }

        if (enemyScript && !enemyScript.HasCrashed())
        {
            if (other.gameObject.tag == "Bullet")
            {
                Debug.Log("TRIGGER ENTER BULLET TAGGED");
                if (other.gameObject.name == "FlameThrower")
                {
                    Debug.Log("TRIGGER ENTER FIRE");
                    onFire = true;
                }

                enemyScript.Crash();
            }
        }



        if (waypoints.Count == 0)
            return; //no waypoints, keep off lawn
        
        if (!isCop)
        {
            //stunt triggers (drifts)
            var stuntTrigger = other.gameObject.GetComponent<ACStuntTrigger>();
            // Automatic drifts are skipped during the start countdown and while chasing the
            // player.
            if (stuntTrigger && !isTargetingPlayer && !rankScript.IsDoingCountdown() && enemyScript)
            {
                enemyScript.OnStuntTrigger();
            }
        }
        
        if (waypoints == null || isCop)
            return; //nevermind we don't care where we are

        //waypoints
        int curWayOnTrack = currentWaypoint - (waypoints.Count * (lap - 1));
        // Creates the list for the current lap the first time a trigger is processed in it. At the
        // start, lap 1 with no lists adds list 0.
        if (passedWaypoints.Count == lap - 1)
        {
            passedWaypoints.Add(new List<int>());
        }
        // A waypoint counts if it is not yet recorded this lap, or if the counter sits on the
        // lap's last waypoint. Index 0 is also admitted once every waypoint of the lap is
        // recorded. Only the collider of the expected waypoint advances the counter, so waypoints
        // must be hit in order.
        if (((curWayOnTrack == 0) && (passedWaypoints[lap - 1].Count == waypoints.Count))
                || (passedWaypoints[lap - 1].Contains(curWayOnTrack) == false || currentWaypoint == (waypoints.Count * lap) - 1))
        {
            if (waypoints[curWayOnTrack].collider == other)
            {
                // Advances unless this is the last waypoint of a route that does not loop.
                if (currentWaypoint + 1 < waypoints.Count * lap || doLaps)
                {
                    currentWaypoint++;
                    trackCheckpoint = curWayOnTrack;
                    // With 10 waypoints on lap 1, hitting waypoint 9 moves the counter to 10. That
                    // starts lap 2 and a fresh list, and index 9 is then recorded in lap 2's list
                    // because lap has already changed.
                    if (currentWaypoint >= waypoints.Count * lap)
                    {
                        lap++;
                        passedWaypoints.Add(new List<int>());
                    }
                    passedWaypoints[lap - 1].Add(curWayOnTrack);
                }
                else if (!doLaps && (currentWaypoint + 1) >= (waypoints.Count * lap) )
                {
                    //reached the last waypoint, so stand still
                    stopMoving = true;
                }
            }
        }
    }

    /// <summary>
    /// Clears the danger-zone flag for any vehicle type when the player's root leaves a trigger.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        //player left trigger, so they aren't in dangerzone anymore
        if (other.transform.root.tag == "player")
        {
            withinDangerZone = false;
        }
    }

    /// <summary>
    /// Resolves scene objects, scales speeds by the engine stat, sets physics layers and mass,
    /// loads waypoints and creates one rider ragdoll and one bike ragdoll per bike.
    /// </summary>
    public void Start()
    {
        if (!isCar)
        {
            enemyScript = GetComponentInChildren<ACEnemy>();
            playerSkinManager = gameObject.GetComponentInChildren<PlayerSkinManager>();
        }
        
        // if we are a cop
        if (isCop)
        {
          copStarterPosition = transform.position;
          copStarterRotation = transform.rotation;
        }
        
        //pause menu
        rankScript = FindObjectOfType(typeof(ranking)) as ranking;
        pauseMenuObject = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
        
        // Vehicles on the Computer layer never collide physically with the Player layer or with
        // each other.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Computer"), LayerMask.NameToLayer("Player"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Computer"), LayerMask.NameToLayer("Computer"));
        
        // An engine stat of 10 gives engineFactor 1.3 and accelFactor 1.5, so waypointMaxSpeed 65
        // becomes 84.5.
        float engineFactor = 1.0f + AllStatsManager.GetEngine()*0.03f;
        float accelFactor = 1.0f + AllStatsManager.GetEngine()*0.05f;
        
        velAccel *= accelFactor;
        waypointMaxSpeedAhead *= engineFactor;
        waypointMaxSpeedBehind *= engineFactor;
        waypointAcceleration *= accelFactor;
        waypointMaxSpeed *= engineFactor;
        
        // Lowers the centre of mass to local Y -1.5. SetupCenterOfMass replaces it when a
        // centerOfMass marker is assigned.
        rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, -1.5f, rigidbody.centerOfMass.z);
        // Cops keep whatever kinematic setting their rigidbody already has.
        if (!isCop)
        {
            rigidbody.isKinematic = false;
        }

        SetupCenterOfMass();
        GetWaypoints();
        // GetWaypoints has already cleared passedWaypoints, so lap tracking starts fresh from
        // startingWaypoint.
        currentWaypoint = startingWaypoint;

        resetTrickCountdown();

        if (!isCar)
        {
            // The ragdolls are instantiated once at the origin and reused; Ragdoll moves them into
            // place when the rider crashes.
            thisBikeRagdoll = Instantiate(ragdollBike, Vector3.zero, Quaternion.identity) as GameObject;
            bikeController = thisBikeRagdoll.GetComponent<ACRagBikeController>();

            thisPlayerRagdoll = Instantiate(ragdollRider, Vector3.zero, Quaternion.identity) as GameObject;
            bodyController = thisPlayerRagdoll.GetComponent<ACRagdollController>();

            bodyController.SetHostEnemy(GetComponentInChildren<ACEnemy>());
            bodyController.SetBikeBody(thisBikeRagdoll.rigidbody);

            ragdollBody = thisPlayerRagdoll.GetComponentInChildren<Rigidbody>();
            bikeBody = thisBikeRagdoll.GetComponentInChildren<Rigidbody>();
        }
    }

    /// <summary>
    /// Rebuilds both waypoint lists. With no container assigned, both stay empty and later waypoint
    /// steps are skipped.
    /// </summary>
    public void GetWaypoints ()
    {
        waypoints.Clear();
        passedWaypoints.Clear();

        if (waypointContainer == null)
            return; //nevermind, keep off lawn
        
        Transform[] children = waypointContainer.GetComponentsInChildren<Transform>();
        foreach (Transform item in children)
        {
            if (item != waypointContainer.transform)
            {
                waypoints.Add(item);
            }
        }
    }
    
    /// <summary>
    /// Random.value lies in 0 to 1, so a patience of 15 gives a countdown between 7.5 and 22.5
    /// seconds.
    /// </summary>
    private void resetTrickCountdown()
    {
        trickCountdown = Random.value + 0.5f;
        trickCountdown *= randomTrickPatience;
    }

    public float GetSteer()
    {
        return steer;
    }

    /// <summary>
    /// Hands the scripted forward speed to physics at 1.2 times its value, then zeroes vel; Update
    /// only calls this while vel is positive.
    /// </summary>
    public void SetCrashVel ()
    {
        Vector3 velocity = transform.forward * vel * 1.2f;
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = velocity;
        }
        vel = 0;
    }

    /// <summary>
    /// Raises drag by deltaTime/crashDragTime of its own value, capped at 1. With drag 0.1,
    /// crashDragTime 0.5 and a 0.02 s frame, drag becomes 0.104. A drag of zero stays at zero.
    /// </summary>
    public void SetCrashDrag()
    {
        float drag = rigidbody.drag;
        float dragDelta = Time.deltaTime / crashDragTime;
        float change = drag * dragDelta;
        rigidbody.drag = Mathf.Min(drag + change, 1f);
    }
	
    public float GetVel()
    {
        return vel;
    }
    
    /// <summary>
    /// A cop releases any slot beside the player, can target again and returns to its spawn pose.
    /// Other vehicles are placed 1 unit above the current waypoint, facing along it.
    /// </summary>
    public void Respawn()
    {
        if (isCop)
        {
            canTargetPlayer = true;
            isTargetingPlayer = false;

            if (playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }
            else if (playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }
            
            if (playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }
            else if (playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }

            transform.position = copStarterPosition;
            transform.rotation = copStarterRotation;
        }
        else
        {
            //move to next waypoint, just in front so we don't infinitely crash
            Transform newWaypoint = GetWaypointAhead(0);

            Debug.Log("COME BACK FROM CRASH!!!!");
            transform.position = newWaypoint.position + (Vector3.up);
            transform.rotation = newWaypoint.rotation;
        }
    }
    
	// Update is called once per frame
	public void Update () {
        // Per-frame driver. Nothing moves while paused or at zero timescale; during the countdown
        // the vehicle only stays grounded.
        if (pauseMenuObject.IsActive())
        {
            return;
        }
        if (Time.timeScale == 0 || Time.deltaTime == 0)
        {
            return;
        }
        
        // Cars wait for Activate before doing anything.
        if (isCar && !isActive)
        {
            return;
        }
        
        //if the cop has somehow fallen off the map, bring them back
        if (isCop)
        {
            if (transform.position.y < -10f)
            {
                Respawn();
            }
        }

        if (rankScript.IsDoingCountdown())
        {
            TouchGround();
            // ragdollBikeIsSet makes the skins apply only once, as soon as a bike has been chosen.
            if (!isCar && enemyScript.selectedBike > -1 && !ragdollBikeIsSet)
            {
                ragdollBikeIsSet = true;
                bikeController.SetSkin(enemyScript.selectedBike);
                bodyController.SetSkin(enemyScript.selectedRider, enemyScript.selectedHairdo, enemyScript.GetHelmetTexture(),enemyScript.GetBodyTexture());
            }
            return;
        }

        // Looks the player up lazily, by name in multiplayer and by tag otherwise. It returns on
        // the frame the lookup succeeds, so driving starts on the next frame.
        if (null==playerObject)
        {
            if (Constant.isMultiplayer)
            {
                playerObject= GameObject.Find("MyPlayer");
                if (playerObject!=null)
                {
					playerScript= playerObject.GetComponent<ACPlayer>();
					return;
                }
            }
            else
            {
				playerObject= GameObject.FindGameObjectWithTag("player");
				playerScript= playerObject.GetComponent<ACPlayer>();
				if (playerScript!=null) 
					return;
            }
        }
        
        if (null == playerObject)
        {
            return;
        }
        
        VehicleControl vehicleControl = playerObject.GetComponent<VehicleControl>();



        // After a crash, the scripted speed is passed to physics and drag rises toward 1. The slot
        // beside the player is released and no steering runs.
        if (enemyScript && enemyScript.HasCrashed())
        {
            //crashed - player wins!
            if (vel > 0.0)
            {
                SetCrashVel();
            }
            float drag = rigidbody.drag;
            if (drag < 1.0)
            {
                SetCrashDrag();
            }
            isTargetingPlayer = false;

            if (playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }
            else if (playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }

            return;
        }

        if (!isCar)
        {
            vRagdollPosition = transform.position;

            // For any bike index other than 3, the rider is placed 2 units ahead, always pitched
            // 45 degrees forward.
            if (enemyScript.selectedBike != 3)
            {
                vRagdollPosition = transform.position + transform.forward * 2f;
            }

            qRagdollRotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(45f, 0f, 0f));
        }
        CheckIfVehicleIsFlipped();
        
        int currentWaypoint = GetCurrentWaypoint();
        // Positive when this vehicle's cumulative waypoint count exceeds the checkpoint count
        // reported by the ranking.
        int waypointDelta = currentWaypoint - rankScript.GetCheckpoints();
        // Measured along this vehicle's forward axis. A player moving 30 units per second straight
        // ahead reads 108.
        float playerSpeed = GetSpeed(playerObject.rigidbody);
        float distSq = (playerObject.transform.position-transform.position).sqrMagnitude;
        Vector3 targetLocation = transform.position;
        // This vehicle's position in the player's local space; a positive x means it is on the
        // player's right.
        Vector3 delta = playerObject.transform.InverseTransformPoint(transform.position);
        
        if (isTargetingPlayer && !isCop)
        {
            //if player has leveled out, too fast, or too far away stop targeting
            if (playerSpeed < minimumTargetSpeed || distSq > 500f*500f || vehicleControl.IsInNitro() || !playerScript.gameObject.activeInHierarchy || enemyScript.IsTricking())
            {
                // Drop conditions are: too slow, beyond 500 units (compared squared), in nitro,
                // inactive or tricking.
                isTargetingPlayer = false;

                if (playerScript.leftEnemy == gameObject)
                {
                    playerScript.leftEnemy = null;
                }
                else if (playerScript.rightEnemy == gameObject)
                {
                    playerScript.rightEnemy = null;
                }

                stoppedEngaging = true;
            }
        }
        
        if (isCop && isTargetingPlayer && !playerScript.gameObject.activeInHierarchy)
        {
            copKilledPlayer = true;
            isTargetingPlayer = false;
            canTargetPlayer = false;
        }
        
        if (copKilledPlayer && playerScript.gameObject.activeInHierarchy)
        {
            //move cop back to starting position
            Respawn();

            copKilledPlayer = false;
            isTargetingPlayer = false;
            canTargetPlayer = true;
            withinDangerZone = false;
        }

        //if this enemy is within reach of the player, check whether to start targeting
        float minTargetSpeed = 100f;

        if (isCop)
        {
            // Non-racers use a start threshold of 100. With 0, a cop engages whenever the player
            // moves forward relative to the cop's facing.
            minTargetSpeed = 0f;
        }

        if (withinDangerZone && !isTargetingPlayer)
        {
            if (!enemyScript.IsTricking() || enemyScript.IsAggressive() || isCop)
            {
                // Racers must also be within one waypoint of the ranking count and not in nitro.
                if ((isCop && playerSpeed>minTargetSpeed) || (Mathf.Abs(waypointDelta) < 2 && playerSpeed>minTargetSpeed && !vehicleControl.IsInNitro()))
                {
                    //evaluate placement of target
                    if (delta.x > 0f)
                    {
                        if (isCop)
                        {
                            // A cop clears the slot first, so it takes the side it is on even when
                            // another vehicle holds it.
                            playerScript.rightEnemy = null;
                        }

                        if (null==playerScript.rightEnemy)
                        {
                            isTargetingPlayer = true;
                            playerScript.rightEnemy = gameObject;
                        }
                    } 
                    else
                    {
                        if (isCop)
                        {
                            playerScript.leftEnemy = null;
                        }

                        if (null==playerScript.leftEnemy)
                        {
                            isTargetingPlayer = true;
                            playerScript.leftEnemy = gameObject;
                        }
                    }
                }
            }
        }

        if (!playerScript.gameObject.activeInHierarchy)
        {
            isTargetingPlayer = false;
        }

        if (pauseMenuObject.IsGameOver())
        {
            canTargetPlayer = false;
        }

        // Cops do not follow waypoints; while not chasing they only stay grounded.
        if (isCop)
        {
            TouchGround();
        }
        else
        {
            // Runs every frame for racers, even while targeting. The chase block below then
            // overrides kinematics and position.
            NavigateTowardsWaypoint(playerScript);
        }
        
        if (canTargetPlayer && isTargetingPlayer)
        {
            //find target location beside player
            if (playerScript.rightEnemy == gameObject)
            {
                targetLocation = playerObject.transform.position + (playerObject.transform.right * attackOffset);
            }
            else if (playerScript.leftEnemy == gameObject)
            {
                targetLocation = playerObject.transform.position + (-playerObject.transform.right * attackOffset);
            }
            
            //evaluate placement of target: move to a free side only, and give up the side held before
            if (delta.x > 0)
            {
                //target is on the right
                if (null == playerScript.rightEnemy)
                {
                    // The side is re-evaluated every frame from delta, so the vehicle moves to the
                    // other slot when that one is free.
                    if (playerScript.leftEnemy == gameObject)
                    {
                        playerScript.leftEnemy = null;
                    }
                    playerScript.rightEnemy = gameObject;
                }
            }
            else
            {
                //target is on the left
                if (null == playerScript.leftEnemy)
                {
                    if (playerScript.rightEnemy == gameObject)
                    {
                        playerScript.rightEnemy = null;
                    }
                    playerScript.leftEnemy = gameObject;
                }
            }

            if (!isCop)
            {
                // NavigateTowardsWaypoint set the body kinematic earlier this frame; chasing
                // racers are switched back to non-kinematic.
                rigidbody.isKinematic = false;
            }

            //aim towards target
            Vector3 vPointAtTarget = transform.InverseTransformPoint(targetLocation);
    
            float vs = vPointAtTarget.magnitude;
	        if (vs==0){
	            // Avoids dividing by zero when the vehicle sits exactly on the target point.
	            vs=1e-19f;
            }
            // The sideways direction is scaled to ±5, then squared with its sign, giving up to ±25
            // degrees of offset from the player's heading. A target directly to the right gives
            // player yaw + 25.
            float xx= vPointAtTarget.x/vs * 5;
            Vector3 playerRotation = playerObject.transform.rotation.eulerAngles;
            Vector3 ourRotation = transform.rotation.eulerAngles;
            float desiredRotationY = playerRotation.y + xx*xx*Mathf.Sign(xx);
            float rotationSpeed = 90f;

            //cap set so we don't jitter back and forth
            steer = desiredRotationY - ourRotation.y;
            // steer is only reported through GetSteer. It is clamped to ±4.5*deltaTime, while the
            // actual turning is done by RotateTowards.
            steer = Mathf.Clamp(steer,-0.05f*rotationSpeed * Time.deltaTime, 0.05f*rotationSpeed * Time.deltaTime);
            
            Quaternion fromRotation = Quaternion.Euler(ourRotation);
            Quaternion toRotation = Quaternion.Euler(0, desiredRotationY, 0);
            // Targets further ahead raise the turn rate: z = 20 gives 90 + 40 = 130 degrees per
            // second.
            if (vPointAtTarget.z>5)
            {
                rotationSpeed += vPointAtTarget.z*2;
            }
            
            // The target rotation has zero pitch and roll, so chasing also levels the vehicle.
            transform.rotation = Quaternion.RotateTowards(fromRotation, toRotation, rotationSpeed * Time.deltaTime);

            float disVecToTargetZ = vPointAtTarget.z;

            float playerVelocityNormalized = playerObject.transform.InverseTransformDirection(playerObject.rigidbody.velocity).z;
            // The player's forward speed, with reversing clamped to 0.
            float playerVelocityPositiveOnly = Mathf.Max(playerVelocityNormalized, 0);
            // For example, a player at 40 with the target 10 units ahead gives a cap of 50,
            // clamped between 0 and 200.
            maxSpeed = Mathf.Clamp(playerVelocityPositiveOnly + disVecToTargetZ, 0, 200f);
            // NavigateTowardsWaypoint sets this back to waypointAcceleration on its next call.
            velAccel = 50.0f;

            //if the target is far away then accelerate faster
            float accelDistanceFactor = Mathf.Max(0.5f,10f/(Vector3.Distance(targetLocation,transform.position)+1f));
            
            // The lerp fraction is 10/(distance+1), floored at 0.5. At 1 unit it is 5 and at 19 or
            // more units it is 0.5, so vel eases toward the player's total speed faster when
            // close.
            vel = Mathf.Lerp(vel, playerObject.rigidbody.velocity.magnitude, Time.deltaTime * accelDistanceFactor * 5f);
            Vector3 deltaVelocity = transform.forward * vel;
            transform.position += deltaVelocity*Time.deltaTime;
            
            // Pulls the vehicle part of the way to the target on top of forward motion. A factor
            // of 5 over a 0.02 s frame closes 10% of the gap.
            transform.position = Vector3.Lerp(transform.position, targetLocation, Time.deltaTime * accelDistanceFactor);
        }
        else if (!isCar && !isCop)
        {
            
            // Bikes not chasing run a stunt state machine. The countdown runs down; once the stunt
            // starts, -100 is stored; after it ends, a new countdown is drawn. When the countdown
            // has expired and no stunt is running, a stunt is requested every frame until one
            // starts.
            if (trickCountdown>0f)
            {
                trickCountdown -= Time.deltaTime;
            }
            else if (enemyScript.IsTricking())
            {
                trickCountdown = -100f;
            }
            else if (trickCountdown == -100f)
            {
                resetTrickCountdown();
            }
            else
            {
                Debug.Log("ENEMY PERFORM A STUNT AT "+Time.time);
                enemyScript.OnStuntTrigger();
            }
        }
        
        // While not targeting, the debug marker sits at this vehicle's own position.
        if (targetVis)
        {
            targetVis.position = targetLocation;
        }
	}
    
    /// <summary>
    /// Converts the body's velocity component along this vehicle's forward axis from units per
    /// second to km/h (×3.6). It is negative when moving backward relative to this vehicle.
    /// </summary>
    public float GetSpeed(Rigidbody body)
    {
       return transform.InverseTransformDirection(body.velocity).z * 3600.0f / 1000.0f;
    }

    /// <summary>
    /// Moves the vehicle kinematically toward the current waypoint: it picks a speed cap,
    /// accelerates or brakes vel, advances the transform, snaps to the road and turns toward the
    /// target.
    /// </summary>
    public void NavigateTowardsWaypoint(ACPlayer playerScript)
    {
        if (stopMoving)
        {
            //touch the ground, then turn off this enemy and player targeting so it's not locked in
            TouchGround();

            if (playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }
            else if (playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }

            return;
        }

        int currentWaypoint = GetCurrentWaypoint();
        int waypointDelta = currentWaypoint - rankScript.GetCheckpoints();
        // From here the transform is moved by script instead of by physics.
        rigidbody.isKinematic = true;
        
        //waypoints
        int curWayOnTrack = currentWaypoint - (waypoints.Count * (lap - 1));
        Transform nextWaypoint = waypoints[curWayOnTrack];
        // Aims at the waypoint at this vehicle's height, shifted along the waypoint's right axis
        // by waypointOffset halves of its X scale. An offset of 1 on a 10-wide waypoint aims 5
        // units right of centre.
        Vector3 target = new Vector3(nextWaypoint.position.x, transform.position.y, nextWaypoint.position.z) + nextWaypoint.right * nextWaypoint.lossyScale.x/2 * waypointOffset;

        Debug.DrawRay(transform.position, target - transform.position, Color.white);
        
        Vector3 normalizedVelocity = (target - transform.position).normalized;
        
        // A vehicle holding a slot beside the player and not tricking is capped at 1.1 times the
        // player's speed.
        if (enemyScript && !enemyScript.IsTricking () && (playerScript.leftEnemy==gameObject || playerScript.rightEnemy==gameObject))
        {
            //if the player is targeting this enemy, then match the player's speed
            maxSpeed = playerObject.rigidbody.velocity.magnitude * 1.1f;
        }
        else if (catchUp)
        {
            // Level with or ahead of the ranking count, cops and racers both use
            // waypointMaxSpeedAhead.
            if (waypointDelta>-1)
            {
                //if the enemy is even with the player match the player
                if (isCop)
                {
                    maxSpeed = waypointMaxSpeedAhead;
                }
                else
                {
                    maxSpeed = waypointMaxSpeedAhead;
                }
            }
            else
            {
                //the enemy is slower, so speed it up significantly
                if (waypointDelta<-4)
                {
                    //if the enemy is grossly behind, then teleport them to the next waypoint
                    transform.rotation = nextWaypoint.rotation;
                    // More than four waypoints behind, the vehicle is placed 1 unit up and 2 units
                    // behind the waypoint, on every frame that condition holds.
                    transform.position = nextWaypoint.position + Vector3.up - transform.forward*2;
                }
                maxSpeed = waypointMaxSpeedBehind;
            }
        }
        else
        {
            maxSpeed = waypointMaxSpeed;
        }
        velAccel = waypointAcceleration;


        // Braking uses full acceleration and stops at the cap. Accelerating uses 30% of it with no
        // clamp, so one frame can overshoot the cap before the next frame brakes. For example, 10
        // gives +3 per second.
        if (vel > maxSpeed)
        {
            vel -= velAccel * Time.deltaTime;
            vel = Mathf.Max(vel, maxSpeed);
        }
        else
        {
            vel += velAccel * Time.deltaTime * 0.3f;
        }

        Vector3 deltaVelocity = transform.forward * vel;

        // While targeting, forward movement comes from the chase block in Update instead.
        if (!isTargetingPlayer)
        {
            transform.position += deltaVelocity*Time.deltaTime;
        }

        TouchGround();

        float desiredYaw = nextWaypoint.localEulerAngles.y;
        float turningSpeed = waypointMaxSpeed;
        // yaw approaches desiredYaw by at most waypointMaxSpeed degrees per second without
        // overshooting. Starting at 0 with 90 desired, a 0.1 s frame at 65 gives 6.5.
        if (yaw > desiredYaw)
        {
            yaw -= turningSpeed * Time.deltaTime;
            yaw = Mathf.Max(yaw, desiredYaw);
        }
        else
        {
            yaw += turningSpeed * Time.deltaTime;
            yaw = Mathf.Min(yaw, desiredYaw);
        }

        Quaternion currentRotation = new Quaternion(0f,0f,0f,0f);
        currentRotation.SetLookRotation(transform.forward);

        Quaternion desiredPopRotation = new Quaternion(0f,0f,0f,0f);
        desiredPopRotation.SetLookRotation(normalizedVelocity);
        
        // Signed heading error about the vehicle's own up axis. Positive means a clockwise turn
        // seen from above is needed.
        float angle = AngleAroundAxis(transform.forward, normalizedVelocity, transform.up);

        if (stoppedEngaging)
        {
            stoppedEngaging = false;

            angle *= Mathf.Min(1f, steeringSpeed);
        } else
        {
            // With steeringSpeed 2 and a 0.02 s frame, 4% of the error is corrected: a 30 degree
            // error turns 1.2 degrees.
            angle *= Mathf.Min(1f, Time.deltaTime * steeringSpeed);
        }

        steer = angle;

        transform.RotateAround(transform.position, transform.up, angle);
        
        if (!isTargetingPlayer)
        {
            if (playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }
            else if (playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }
        }
    }

    /// <summary>
    /// Lifts the vehicle 3 units and sweeps the rigidbody down 10. If the first hit is road, it
    /// drops by the hit distance to rest on it; otherwise it restores the original height. Road is
    /// found from 3 units above to 7 units below the starting position.
    /// </summary>
    public void TouchGround ()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y + 3.0f, transform.position.z);
        
        RaycastHit hitInfo;
        float testDist = 10.0f;

        if (rigidbody.SweepTest(-transform.up, out hitInfo, testDist) && hitInfo.transform.gameObject.GetComponent<RoadSurface>() != null)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - hitInfo.distance, transform.position.z);
            // Cross(right, normal) is a forward direction lying in the road plane; lerping by
            // deltaTime tilts onto it gradually.
            transform.forward = Vector3.Lerp(transform.forward, Vector3.Cross(transform.right, hitInfo.normal), Time.deltaTime);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 3.0f, transform.position.z);
        }
    }
	
	/// <summary>
	/// Uses the marker's localPosition as-is, which matches the rigidbody's local space when the
	/// marker is a direct child of this object.
	/// </summary>
	public void SetupCenterOfMass()
	{
		if (null!=centerOfMass)
		{
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}
	}

    /// <summary>
    /// Counts as flipped while the local roll lies strictly between 80 and 280 degrees. With
    /// resetTime 5, it must stay there 5 seconds without a break.
    /// </summary>
    public void CheckIfVehicleIsFlipped()
    {
        if (transform.localEulerAngles.z > 80 && transform.localEulerAngles.z < 280)
        {
            resetTimer += Time.deltaTime;
        }
        else
        {
            resetTimer = 0;
        }

        if (resetTimer > resetTime)
        {
            FlipVehicle();
        }
    }

    /// <summary>
    /// LookRotation with world up keeps the facing direction but removes roll. The vehicle is then
    /// lifted half a unit and all motion is stopped.
    /// </summary>
    public void FlipVehicle()
    {
        transform.rotation = Quaternion.LookRotation(transform.forward);
        transform.position += Vector3.up * 0.5f;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        resetTimer = 0;
        Debug.LogError(gameObject.name + " Flipping!");
    }

    /// <summary>
    /// Signed angle from dirA to dirB about axis, after removing each vector's component along the
    /// axis. It is positive when their cross product points along the axis, matching RotateAround
    /// with the same axis: forward to right about up gives +90.
    /// </summary>
    private static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
    {
        // Project A and B onto the axis.
        dirA -= Vector3.Project(dirA, axis);
        dirB -= Vector3.Project(dirB, axis);

        // Find (positive) angle between A and B.
        float angle = Vector3.Angle(dirA, dirB);

        // Return angle multiplied by 1 or -1.
        return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
    }
	
	/// <summary>
	/// Distance from the last passed waypoint along its local forward axis, in that waypoint's
	/// scaled units. Validity is checked on currentWaypoint, while the index comes from
	/// trackCheckpoint.
	/// </summary>
	public float GetWayDist()
	{
        if(!IsCurWayValid())
            return 0f;

        return Mathf.Abs(waypoints[GetTrackWaypoint ()].InverseTransformPoint(transform.position).z);
	}

    public int GetLap()
	{	
		return lap;	
	}
	
	public int GetCurrentWaypoint()
	{
		return currentWaypoint;
	}

	public int GetTrackWaypoint()
	{
		return trackCheckpoint;
	}

    /// <summary>
    /// Accepts any cumulative index reached so far. With 10 waypoints on lap 2, values 0 to 19 are
    /// valid.
    /// </summary>
    public bool IsCurWayValid()
	{
		bool valid = false;

        if(waypoints.Count > 0)
        {
		    int wayCount = waypoints.Count;
            // currentWaypoint keeps counting across laps, so it is checked against the laps so far.
            valid = (currentWaypoint > -1 && currentWaypoint < wayCount * lap);
        }

		return valid;
	}

    /// <summary>
    /// Lets a car start running Update.
    /// </summary>
    public void Activate()
    {
        isActive = true;
    }

    /// <summary>
    /// Bikes only, since the ragdolls come from Start. The bike appears 1.25 units below the
    /// vehicle and the rider at the pose saved by the last uncrashed Update. The enemy's visible
    /// rider is hidden.
    /// </summary>
    public void Ragdoll()
    {
        // Set both instantiated ragdolls to the rider position and activate them
        Vector3 bikeRagdollPos = transform.position - new Vector3(0f,1.25f,0f);
        thisBikeRagdoll.transform.position = bikeRagdollPos;
        thisBikeRagdoll.transform.rotation = transform.rotation;
        bikeController.Appear();
        bikeController.SetFire(onFire);
        enemyScript.DisappearTheRider();


        thisPlayerRagdoll.transform.position = vRagdollPosition;
        thisPlayerRagdoll.transform.rotation = qRagdollRotation;
        ragdollBody.transform.position = vRagdollPosition;
        ragdollBody.transform.rotation = qRagdollRotation;
        bodyController.Appear();
        bodyController.SetFire(onFire);

        // Both bodies were found in the instantiated ragdolls in Start. Their velocities are the
        // player's rigidbody velocity times the boost factors.
        if (ragdollBody && bikeBody)
        {
            // push ragdolls based on vehicle's speed
            ragdollBody.velocity = playerScript.gameObject.rigidbody.velocity * ragdollBodyBoost;
            bikeBody.velocity = playerScript.gameObject.rigidbody.velocity * ragdollBikeBoost;

            ragdollBody.angularVelocity = playerScript.gameObject.rigidbody.angularVelocity;
            bikeBody.angularVelocity = playerScript.gameObject.rigidbody.angularVelocity;
            
            if (playerScript.rightEnemy == gameObject)
            {
                playerScript.rightEnemy = null;
            }
            else if (playerScript.leftEnemy == gameObject)
            {
                playerScript.leftEnemy = null;
            }

            // With zero drag, the bike ragdoll keeps its launch speed.
            bikeBody.drag = 0f;
        }
        else
        {
            print("Error could not find rigidbody in ragdoll or bike");
        }
    }
}
