/*
 * Drives the local player's car as a velocity-based controller on top of Unity physics. Update
 * reads input, handles nitro and decides when to put the car back on the track. FixedUpdate
 * advances waypoint progress, works out which wheels touch a RoadSurface, adds throttle velocity,
 * checks for air time and turns the body by an accumulated yaw. Waypoint progress lives in static
 * fields, so every Car instance shares one waypoint list and one passed count; these drive lap
 * completion, respawning and the wall-bounce straightening. Trigger and collision callbacks handle
 * pickups, audio, ragdoll hits and wall bounces, and objects named OpponentPlayer skip nearly all
 * of it. Start must run first, because it looks up the input, attack, ranking and overlay objects
 * that later calls rely on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Car : VehicleControl {
	
	[Header("Wheel Colliders")]		
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;
	
	[Header("Ground checks")]
	public Transform centerOfMass;
	public Transform rearContactPatch;
	
	[Header("Suspension")]
	public float suspensionRange = 0.1f;
	/// <summary>
	/// Front and rear spring strengths are picked per wheel in SetupWheel, which also gives all
	/// four wheels the same damper.
	/// </summary>
	public float suspensionSpringFront = 18500;
	public float suspensionSpringRear = 9000;
	public float suspensionDamper = 50;
		
	[Header("Engine")]
	public float topSpeed = 250;
	public int numberOfGears = 5;
	/// <summary>
	/// Per-axis drag scale in car-local space (x sideways, y up, z forward), applied by UpdateDrag.
	/// </summary>
	public Vector3 dragMultiplier = new Vector3(2, 5, 1);
	
	[Header("Steering")]
	public float steerSpeed = 3.0f;
	public float throttleSpeed = 5.0f;
	
	public bool originalSteering = true;
	
	public float rotateSpeed = 45.0f;
	
	/// <summary>
	/// Start shifts both ends toward each other by floor(handling * 0.4). With handling 5 they
	/// become 9 and 16. EvaluateSpeedToTurn blends between them.
	/// </summary>
	public int minimumTurn = 7;
	public int maximumTurn = 18;
	
	[Header("Nitro Controls")]
	public float nitroBoost = 0.5f;
	public float nitroTime = 3.0f;
	
	[Header("Tire Friction")]
	public float extremumSlip = 1.0f;
    public float extremumValue = 50.0f;
    public float asymptoteSlip = 2.0f;
    public float asymptoteValue = 25.0f;
    public float stiffness = 1.0f;
	
	[Header("Recovery")]
	public float resetTime;
    public float acceleration = 10.0f;
    public float deceleration = 5.0f;
	
	[Header("Power-ups")]
	public float pickupRange = 4f;
	
	/// <summary>
	/// Cap used only by AddNitro, and the denominator of the HUD percentage in steady nitro mode.
	/// </summary>
	public float maxNitroCapacity = 10;
	
	//AUDIO TRIGGERS
	private List<ACAudioTrigger> audioTriggers = new List<ACAudioTrigger>();
	
	//using this to correct the direction of the car when bouncing off walls
	//if it is 0, there is no correction
	//if it is 1, it will exactly follow the road.
	//if it it 0.5, it will add a bit of road direction and a bit of opposite bumping direction
	public float rotationCorrectionFactor = 1;
	/// <summary>
	/// Start makes this non-negative by flipping its sign.
	/// </summary>
	public float minimumRotationFromWall = 90;
	/// <summary>
	/// Distance BounceOffWall pushes the car away from the wall; Start clamps it to zero or more.
	/// </summary>
	public float positionCorrectionDistance = 4;
	/// <summary>
	/// Fraction of speed lost on each wall bounce: 0.2 leaves 80% of the speed.
	/// </summary>
	public float speedReductionFactor = 0.2f;
	
	/// <summary>
	/// On the level numbered lowGravLevelNumber, the lower multiplier replaces the regular one as
	/// gravityBoostMultiplier.
	/// </summary>
	public float lowGravityMultiplier = 0.5f;
	public int lowGravLevelNumber = 4;
	public float regGravityMultiplier = 1.5f;
	/// <summary>
	/// Velocity subtracted from the car each time CheckIfAirborne finds it high above ground; Start
	/// picks the level's value.
	/// </summary>
	private float gravityBoostMultiplier = 1.5f;
	
	/* *
	 * Instance variables
	 */
	
	private float steer;
	private float throttle;
	private float resetTimer; //amount of time car has been upside down
	/// <summary>
	/// Selects the nitro model. When true, nitroRemaining is seconds of boost drained while held.
	/// When false, it counts whole charges, one spent per activation.
	/// </summary>
	private bool nitroSteady;
	
	private bool isLocalPlayer = true;
	/// <summary>
	/// Counts down a one-second window; when it expires, recentWallBumps is reset.
	/// </summary>
	private float wallBumpTimer = 1;
	
	public void SetToLocalPlayer(bool flag) {
		isLocalPlayer = flag;
	}
	

    /// <summary>
    /// Rebuilt every physics step by CalculateState: steering needs a front wheel on road, driving
    /// needs a rear wheel on road.
    /// </summary>
    private bool canSteer;
    private bool canDrive;

	private GTInput input;
    /// <summary>
    /// Between 0 and nitroBoost; ApplyThrottle multiplies both the speed cap and the force by (1 +
    /// nitro).
    /// </summary>
    private float nitro; //current nitro value;
	/// <summary>
	/// Stock of nitro: charges or seconds, depending on nitroSteady. Pickups and SetNitro do not
	/// clamp it, while AddNitro does.
	/// </summary>
	private float nitroRemaining;
	private bool inNitro;

    /// <summary>
    /// Target heading in degrees that FixedUpdate steers toward. It is resynced from the body after
    /// wall bounces and in the air, so those rotations are not undone.
    /// </summary>
    private float yaw;

    private ACAttack attack;

    private NitroSetter nitroSetter;

    private bool attackTurnedOn = false;
	
	private ranking rankScript;
	private GameOverlayObject gameOverlayObject;
	private ACPlayer playerScript;
	
	private WheelFrictionCurve wfc;
	
	/// <summary>
	/// Order is front-left, front-right, rear-left, rear-right, as filled by SetupWheelColliders.
	/// </summary>
	private Wheel[] wheels;
	private float[] engineForceValues;
	private float[] gearSpeeds;
	
	/// <summary>
	/// Last accepted road surface normal; BounceOffWall rotates and re-levels the car about it.
	/// </summary>
	private Vector3 roadNormal = Vector3.up;
	
	
	/* Waypoint Management */
	static  List<Transform> waypoints = new List<Transform>();
	/// <summary>
	/// Static, so it is shared by all cars: index into waypoints of the next waypoint to reach. It
	/// always wraps back to 0 at the list's end.
	/// </summary>
	static  int waypointsPassed = 0;

	private GameObject waypointContainer;

	/// <summary>
	/// Added to steer before clamping in FixedUpdate, and cleared when counterSteerTime runs out.
	/// </summary>
	private float counterSteer;
	private float counterSteerTime;
	
	/// <summary>
	/// Number of wall contacts in the current one-second window; more than 5 while nearly still
	/// triggers a reset in Update.
	/// </summary>
	private int recentWallBumps = 0;
	/// <summary>
	/// Time spent below 0.2 speed; passing motionlessMax (1.5 s) forces SetBackOnTrack.
	/// </summary>
	private float motionlessTimer = 0;
	private float motionlessMax = 1.5f;
	
	public bool rightEnemyIsClose = false;
	public bool leftEnemyIsClose = false;
	public Vector3 startForward;
	public float turnAngle;
	
	/// <summary>
	/// Set by SetRespawned; FixedUpdate then forces the car down until a wheel is on road.
	/// </summary>
	private bool needTouchGround;
	
	/// <summary>
	/// Grows while CheckIfAirborne sees no near ground; over 2 seconds, Update puts the car back on
	/// track.
	/// </summary>
	private float timeAirborne;
	
	/// <summary>
	/// Wraps around the lap. With 10 waypoints, 8 passed and farAhead 3, it returns index (8 + 3) %
	/// 10 = 1.
	/// </summary>
	public Transform GetWaypointAhead(int farAhead)
	{
		return waypoints[(waypointsPassed + farAhead) % waypoints.Count];
	}
	
	/// <summary>
	/// Rebuilds the shared list and restarts progress at the first waypoint. With no container, it
	/// leaves the list empty.
	/// </summary>
	public void GetWaypoints(){
		waypoints.Clear();
		waypointsPassed = 0;
		
		if(waypointContainer == null)
			return;
		
		// Returns the container itself plus every descendant in hierarchy order, so nested
		// children also become waypoints; only the container is skipped below.
		Transform[] childrenWP = waypointContainer.GetComponentsInChildren<Transform>();
		
		foreach (Transform t in childrenWP){
			if (t == waypointContainer.transform) {
				// Don't add do nothing				
			} else {
				waypoints.Add(t);
			}
		}
	}
	
	public void ClearWaypoints() {
		waypoints.Clear();
	}
	
	/// <summary>
	/// Refreshes the HUD: a fill percentage in steady mode, otherwise a whole-number charge count.
	/// It also shows or hides the nitro button image.
	/// </summary>
	public void UpdateNitroIcons() {
		
		// Looked up here so the method works even when called before Start has assigned input.
		if (!input) {
			input = FindObjectOfType(typeof(GTInput)) as GTInput;
		}
		
		if (nitroSetter) {
			if (nitroSteady) {
				nitroSetter.SetNitroPercentage(nitroRemaining / maxNitroCapacity);				
			} else {
				nitroSetter.SetNitros( (int) nitroRemaining );
			}
		}
		
		// A negative stock also hides the nitro image.
		if (nitroRemaining <= 0) {
			input.EnableNitroTex(false);
		} else {
			input.EnableNitroTex(true);
		}
	}

	/// <summary>
	/// Waypoint triggers sit on the TransparentFX layer, and pickups only count within pickupRange
	/// of the trigger's own position.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		if(name == "OpponentPlayer"){ return; }
		
		// Check for waypoint
		if(other.gameObject.layer == LayerMask.NameToLayer("TransparentFX")) {
			// Progress only advances when the touched trigger is the expected next waypoint, so
			// crossing waypoints out of order does not count.
			if (waypoints[waypointsPassed] == other.transform)	// Is this the THE nearest waypoint?
				waypointsPassed++;
			
			// Reaching the end of the list is a lap: the ranking checkpoint timer is reset and
			// counting starts again at 0.
			if(waypointsPassed >= waypoints.Count)
			{
				Debug.Log("LAP COMPLETED AT " + Time.time);
				rankScript.ResetCheckpointTime(true);
				waypointsPassed = 0;
			}
		}
		
		// Powerup Triggers
		bool shouldPlaySound = false;
		
		if(Vector3.Distance(transform.position, other.transform.position) < pickupRange)
		{
			ACItemHeartTrigger itemHeart = other.GetComponentInChildren<ACItemHeartTrigger>();
			if(itemHeart)
			{
				shouldPlaySound = true;
				
				gameOverlayObject.ShowHeartEffect();
				itemHeart.Use();
				attack.AddHealth(1);
			}
			
			ACItemInvincibleTrigger itemInvincible = other.GetComponentInChildren<ACItemInvincibleTrigger>();
			// An invincibility pickup is ignored while invincibility is already running, so it is
			// not consumed and plays no sound.
			if(itemInvincible && !attack.IsInvicible())	// There must not be active invincibility
			{
				shouldPlaySound = true;
				
				gameOverlayObject.ShowInvincibilityEffect();
				gameOverlayObject.ShowInvincibilityVision();
				
				itemInvincible.Use();
				attack.SetInvincible(itemInvincible.invincibleTimer);
			}
			ACItemLifeTrigger itemLife = other.GetComponentInChildren<ACItemLifeTrigger>();
			if(itemLife)
			{
				shouldPlaySound = true;

				gameOverlayObject.ShowExtraLifeEffect();
				itemLife.Use();
				GameObject lc = GameObject.FindWithTag("level control");
				ranking rankCheck = lc.GetComponentInChildren<ranking>();
				rankCheck.incLives();
				
			}
			ACItemNitroTrigger itemNitro = other.GetComponentInChildren<ACItemNitroTrigger>();
			if(itemNitro)
			{
				shouldPlaySound = true;
				// In steady mode a pickup is worth 2.5 seconds; otherwise it is one charge.
				float nitroAmount = 1.0f;
				if (nitroSteady)
					nitroAmount = 2.5f;
				gameOverlayObject.ShowNitroEffect();
				itemNitro.Use();
				nitroRemaining += nitroAmount;
				UpdateNitroIcons();
				input.EnableNitroTex(true);
				
			}
		}
		
		// Check for car triggers
		ACCarTrigger carTr = other.GetComponentInChildren<ACCarTrigger>();
		if(carTr)
			carTr.activate();
		
		// Sound only plays for a pickup that was used. Playing triggers are remembered so
		// ClearAudioTriggers can stop them later.
		if(shouldPlaySound)
		{
			// Check if audio is attached
			ACAudioTrigger audioTrigger = other.GetComponentInChildren<ACAudioTrigger>();
			if(audioTrigger && audioTrigger.IsTrigger)
			{
				audioTrigger.PlayAudio();
				audioTriggers.Add(audioTrigger);
			}
		}
		
		// Check for tunnel audio triggers
		ACTunnelAudioTrigger tunnelAudioTrigger = other.GetComponentInChildren<ACTunnelAudioTrigger>();
		if(tunnelAudioTrigger && tunnelAudioTrigger.IsTrigger)
		{
			gameObject.GetComponent<SoundController>().SetTunnelAudio(true);
		}
		
	}

	/// <summary>
	/// Mirrors OnTriggerEnter. Only loop-until-exit sounds stop here; other played triggers stay in
	/// audioTriggers until ClearAudioTriggers.
	/// </summary>
	public void OnTriggerExit(Collider other) {
		if(name == "OpponentPlayer"){ return; }

		// Check if stop audio should fire
		ACAudioTrigger audioTrigger = other.GetComponentInChildren<ACAudioTrigger>();
		if(audioTrigger && audioTrigger.IsTrigger && audioTrigger.LoopUntilExit)
		{
			audioTrigger.StopAudio();
			if (audioTriggers.Contains(audioTrigger))
				audioTriggers.Remove(audioTrigger);
		}
		
		// Check for tunnel audio triggers
		ACTunnelAudioTrigger tunnelAudioTrigger = other.GetComponentInChildren<ACTunnelAudioTrigger>();
		if(tunnelAudioTrigger && tunnelAudioTrigger.IsTrigger)
		{
			gameObject.GetComponent<SoundController>().SetTunnelAudio(false);
		}
	}

	/// <summary>
	/// Runs once before the first Update. The waypoint list is only built by the first car when it
	/// is empty, because the list is static and shared.
	/// </summary>
	public void Start() {
		playerScript = gameObject.GetComponent<ACPlayer>();
		waypointContainer = GameObject.FindWithTag("Waypoints");
		if (waypoints.Count == 0) {
			GetWaypoints();
		}

		// Validate Bounce Variables
		rotationCorrectionFactor = Mathf.Clamp(rotationCorrectionFactor,0, 1);
		// Keeps the bounce settings in range. rotationCorrectionFactor is clamped to 0..1 on the
		// line above.
		if(positionCorrectionDistance < 0)
			positionCorrectionDistance = 0;
		if(minimumRotationFromWall < 0)
			minimumRotationFromWall *= -1;
		
		// Update Stats from AllStatsManager
		topSpeed = topSpeed + topSpeed * AllStatsManager.GetEngine() * 0.03f;
		acceleration = acceleration + acceleration * AllStatsManager.GetEngine() *0.05f;
		minimumTurn = minimumTurn + Mathf.FloorToInt(AllStatsManager.GetHandling() * 0.4f);
		maximumTurn = maximumTurn - Mathf.FloorToInt(AllStatsManager.GetHandling() * 0.4f);
		deceleration = deceleration + deceleration * AllStatsManager.GetTires() * 0.1f;
		
		// Lowers the centre of mass to -1.5 on y. SetupCenterOfMass then replaces the whole
		// position if a centerOfMass transform is assigned.
		rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, -1.5f, rigidbody.centerOfMass.z);

		wheels = new Wheel[4];

        SetupWheelColliders();
        SetupCenterOfMass();
        SetupGears();
		
		startForward = transform.forward;
		turnAngle = transform.rotation.eulerAngles.y;
		
        input = FindObjectOfType(typeof(GTInput)) as GTInput;

        attack = transform.GetComponentInChildren<ACAttack>();

        nitroSetter = FindObjectOfType(typeof(NitroSetter)) as NitroSetter;

        UpdateNitroIcons();

        yaw = rigidbody.rotation.eulerAngles.y;

        attackTurnedOn = false;

		// Get ref for playing Level Complete audio
		rankScript = FindObjectOfType(typeof(ranking)) as ranking;
		gameOverlayObject = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
		
		// Check if the car is in the low gravity level
		int level = LevelMap.GetCurrentlyLoadedLevel();
		if (level == lowGravLevelNumber)
			gravityBoostMultiplier = lowGravityMultiplier;
		else
			gravityBoostMultiplier = regGravityMultiplier;
	}
	
	/// <summary>
	/// Moves progress one waypoint forward, wrapping to 0. It then makes FixedUpdate press the car
	/// onto the road before normal driving resumes.
	/// </summary>
	public void SetRespawned(){
		if(waypointsPassed < waypoints.Count)
			waypointsPassed ++;
		if(waypointsPassed >= waypoints.Count)
			waypointsPassed = 0;
		needTouchGround = true;
	}
	
	/// <summary>
	/// Places the car one unit above the current target waypoint with its rotation and stops linear
	/// motion. Clearing timeAirborne keeps Update from firing this again on the next frame.
	/// </summary>
	public void SetBackOnTrack() {
		transform.position = waypoints[waypointsPassed].position + Vector3.up;
		transform.rotation = waypoints[waypointsPassed].rotation;
		rigidbody.velocity = Vector3.zero;
		timeAirborne = 0;
	}

	public void Update() {
		// Nothing happens during the race countdown, including the reset checks and nitro.
		if(rankScript.IsDoingCountdown()){ return; }
		// The other side's rider is not driven here; only its attack is switched on, so its hits land.
		if(name == "OpponentPlayer"){ attack.SetActive(true); return; }
		
		// Editor-only line from the car to its current target waypoint.
		Debug.DrawRay(transform.position, waypoints[waypointsPassed].position - transform.position, Color.white);
		
		//See if player has taken a bit of speed away or if jump has gone off too long without touching ground
		if(rigidbody.velocity.magnitude < 0.2f){motionlessTimer += Time.deltaTime;}
		else {motionlessTimer = 0;}
		
		// Stuck means below speed 1 with more than 5 wall bumps in this second. A reset also comes
		// from the j key, over 2 seconds of air time, or 1.5 seconds almost still.
		bool isMotionless = rigidbody.velocity.magnitude < 1;
		bool isObstructed = recentWallBumps > 5;
		bool isAirborne = timeAirborne > 2;
		
		if(Input.GetKeyDown("j") || isAirborne || ((isMotionless && isObstructed) || (motionlessTimer > motionlessMax))) {
			SetBackOnTrack();
		}
		
		//Update wall bump variables
		wallBumpTimer -= Time.deltaTime;
		if (wallBumpTimer <= 0) {
			wallBumpTimer = 1;
			recentWallBumps = 0;
		}

        // The attack component is switched on once, on the first Update after the countdown.
        if (!attackTurnedOn)
        {
            attack.SetActive(true);
            attackTurnedOn = true;
        }

		if (isLocalPlayer) {
			GetInput();
		}

        // Decays the boost linearly. With nitroBoost 0.5 and nitroTime 3, it loses 0.5 * dt / 3
        // per frame, so it reaches 0 after 3 seconds.
        if (nitro > 0)
        {
            nitro = Mathf.Max(nitro - nitroBoost * (Time.deltaTime / nitroTime), 0);
            if (nitro == 0)
            {
                attack.SetInNitro(false);
				inNitro = false;
            }
        }
		
		// Steady mode drains real seconds while the button is held and holds nitro at full boost.
		// Releasing the button or running out cuts the boost at once.
		if ( nitroSteady ) {
			if ( input.GetNitro() && (nitroRemaining > 0) ) {
				if ( input.GetNitroDown() ) {
					inNitro = true;
					attack.SetInNitro( true );
				}
				nitroRemaining -= Time.deltaTime;
				UpdateNitroIcons();
				nitro = nitroBoost;
				if (nitroRemaining < 0) {
					nitroRemaining = 0;
					input.EnableNitroTex(false);
				}
				
			}
			else {
				nitro = 0;
				attack.SetInNitro(false);
				inNitro = false;
			}
		}
		else {
            //hit nitro button, start nitro effect, remove nitro from inventory, update nitro icons in HUD
			if ( input.GetNitro() && nitroRemaining > 0 && nitro == 0 ) {
				// Charge mode only fires when the previous boost has fully decayed (nitro == 0),
				// so charges cannot stack; each press costs exactly one.
				attack.SetInNitro(true);
				inNitro = true;
				nitro = nitroBoost;
				nitroRemaining -= 1;
				UpdateNitroIcons();
			}
		}
		
	}
	
	

	public void FixedUpdate () {
		// Crashed cars and opponents get no physics control. Progress then stays frozen until
		// driving resumes.
		if(attack.HasCrashed() || name == "OpponentPlayer"){ return; }
		
		// Car position relative to the current waypoint, expressed in that waypoint's axes. A
		// positive z means the car is past it, so the target moves on, wrapping at the end.
		Vector3 diff = waypoints[waypointsPassed].InverseTransformDirection(transform.position - waypoints[waypointsPassed].position);
		//NOTE: waypoints are pointed in the opposite direction
		if(diff.z > 0) {
			waypointsPassed ++;
			if(waypointsPassed >= waypoints.Count) {
				waypointsPassed = 0;				
			}
		}		
		
		CalculateState();

		// Velocity in car-local axes; z is forward speed, used for the speed cap and for the
		// steering direction.
		Vector3 relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
		
		CalculateEnginePower(relativeVelocity);		

		ApplyThrottle(canDrive, relativeVelocity);
		
		CheckIfAirborne ();
	
		Vector3 euler = rigidbody.rotation.eulerAngles;

		if(canSteer) {
			// Turns at up to rotateSpeed degrees per second, and Sign flips steering when rolling
			// backwards. At 45 deg/s with steer 1 and a 0.02 s step, yaw grows 0.9 degrees.
			yaw += Mathf.Clamp(steer + counterSteer,-1,1) * rotateSpeed * Time.deltaTime
				* Mathf.Sign(relativeVelocity.z);
			
            Quaternion newRotation = Quaternion.Euler(euler.x, yaw, euler.z);

            // Only yaw is replaced; pitch and roll stay as physics left them. Slerp moves 75% of
            // the way each step, which smooths the turn.
            rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, newRotation, 0.75f);
		}
		
		// Counts down the counter-steer window; when it hits zero, the extra steer is dropped.
		if(counterSteerTime > 0) {
			counterSteerTime = Mathf.Max(0,counterSteerTime - Time.deltaTime);
			if(counterSteerTime == 0){
				counterSteer = 0;
			}
		}
		
		// After a respawn the car is driven straight down at 15 until a wheel touches road. Then
		// its velocity is zeroed once and normal control returns.
		if(needTouchGround){
			if(!canSteer && !canDrive){
				Debug.Log("CAN'T STEER OR DRIVE. TOUCH GROUND!!!");
				// This replaces the whole velocity every step, so any sideways motion is removed
				// while falling.
				rigidbody.velocity = new Vector3(0, -15, 0);
			}
			else {
				rigidbody.velocity = Vector3.zero;
				needTouchGround = false;
			}
		}
	}

    /// <summary>
    /// Builds the shared friction curve first, because SetupWheel assigns it to each collider.
    /// </summary>
    public void SetupWheelColliders()
    {
        SetupWheelFrictionCurve();

        wheels[0] = SetupWheel(FrontLeftWheel, true);
        wheels[1] = SetupWheel(FrontRightWheel, true);
        wheels[2] = SetupWheel(RearLeftWheel, false);
        wheels[3] = SetupWheel(RearRightWheel, false);
    }

    public void SetupWheelFrictionCurve()
    {
        wfc = new WheelFrictionCurve();

        wfc.extremumSlip = extremumSlip;
        wfc.extremumValue = extremumValue;
        wfc.asymptoteSlip = asymptoteSlip;
        wfc.asymptoteValue = asymptoteValue;
        wfc.stiffness = stiffness;
    }

    /// <summary>
    /// Configures one collider and wraps it. Front wheels are marked for steering and rear wheels
    /// for driving, which is what CalculateState tests.
    /// </summary>
    public Wheel SetupWheel(WheelCollider wc, bool isFrontWheel)
    {
        wc.suspensionDistance = suspensionRange;

        // suspensionSpring is a struct returned by value, so the edited copy has to be assigned
        // back to the collider.
        JointSpring spring = wc.suspensionSpring;
        spring.spring = isFrontWheel ? suspensionSpringFront : suspensionSpringRear;
        spring.damper = suspensionDamper;
        wc.suspensionSpring = spring;

        Wheel wheel = new Wheel();
        wheel.collider = wc;

        wc.sidewaysFriction = wfc;

        if (isFrontWheel)
            wheel.steerWheel = true;
        else
            wheel.driveWheel = true;

        return wheel;
    }

    /// <summary>
    /// A missing centerOfMass transform keeps the -1.5 height set in Start.
    /// </summary>
    public void SetupCenterOfMass()
    {
        if (null != centerOfMass)
        {
            rigidbody.centerOfMass = centerOfMass.localPosition;
        }
    }

    /// <summary>
    /// Each gear adds a quarter of what is left of the speed range. With topSpeed 250 and 5 gears,
    /// the limits are 62.5, 109.4, 144.5, 170.9 and 190.7. numberOfGears must be at least 1, or the
    /// last-gear index below fails.
    /// </summary>
    public void SetupGears()
    {
        engineForceValues = new float[numberOfGears];
        gearSpeeds = new float[numberOfGears];

        float topGearMaxSpeed = topSpeed;

        for(int i = 0; i < numberOfGears; i++) {
            if(i > 0) {
                gearSpeeds[i] = ((topGearMaxSpeed/4.0f) + gearSpeeds[i-1]);
            } else {
                gearSpeeds[i] = (topGearMaxSpeed/4.0f);
            }
            topGearMaxSpeed = topGearMaxSpeed - (topGearMaxSpeed/4.0f);
        }

        // Force per gear is its speed limit squared, times topSpeed over the top gear's limit.
        // That ratio is 250 / 190.7, about 1.31, so gear 1 gets about 62.5 * 62.5 * 1.31, roughly
        // 5120.
        float fK = topSpeed / gearSpeeds[gearSpeeds.Length-1];

        for(int i = 0; i < numberOfGears; i++) {
            float fGear = gearSpeeds[i]*gearSpeeds[i];
            engineForceValues[i] = (fGear*(fK));
        }
    }
	
	/* Vehicle Control Interface */
	public void GetInput () {
		// Called each Update only for the local player. Other cars keep whatever throttle and
		// steer they last had.
		throttle = input.GetVertical();
		steer = input.GetHorizontal();
    }
	
	public float GetThrottle ()
	{
		return throttle;
	}
	
	public float GetSteer ()
	{
		return steer;
	}
	
	/// <summary>
	/// Counts time spent with roll between 80 and 280 degrees, meaning on the side or upside down.
	/// After resetTime it calls FlipVehicle without clearing velocity.
	/// </summary>
	public void CheckIfCarIsFlipped(){
		if( transform.localEulerAngles.z > 80 && transform.localEulerAngles.z < 280 )
		{
			resetTimer += Time.deltaTime;
		} else
		{
			resetTimer = 0;
		}
		
		if(resetTimer > resetTime) {
			FlipVehicle(false);
		}
    }
	
	/// <summary>
	/// With resetVelocity set, it stops all motion. It always restarts the flip timer.
	/// </summary>
	public override void FlipVehicle (bool resetVelocity) {
		
		if(resetVelocity){
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		
		resetTimer = 0;		
    }
	
	public void CalculateState() {
		// Rebuilt each step, so a car that leaves the road loses control until a wheel is back on it.
		canSteer = false;
		canDrive = false;
		// A wheel counts only when its ground hit is on an object with a RoadSurface, so grass or
		// walls give no control.
		foreach (Wheel wheel in wheels) {
			if(wheel.collider.isGrounded) {
				WheelHit hit;
				wheel.collider.GetGroundHit(out hit);
			
				if(hit.collider == null || hit.collider.GetComponent<RoadSurface>() == null) {
					continue;
				}
				
				if(wheel.steerWheel)
					canSteer = true;
				if(wheel.driveWheel)
					canDrive = true;
			}
		}
		
		// Non-local cars are never driven here, but their attack component is told they can steer
		// and drive.
		if ( !isLocalPlayer ) {
			canSteer = false;
			canDrive = false;
			attack.SetCanSteer(true);
			attack.SetCanDrive(true);
		}
		else {
			attack.SetCanSteer(canSteer);
			attack.SetCanDrive(canDrive);
		}
	}

    /// <summary>
    /// Copies the one curve built in SetupWheelFrictionCurve to both friction directions of every
    /// wheel; relativeVelocity is not read.
    /// </summary>
    public void UpdateFriction(Vector3 relativeVelocity)
    {
        foreach (Wheel wheel in wheels)
        {
            wheel.collider.sidewaysFriction = wfc;
            wheel.collider.forwardFriction = wfc;
        }
    }

	public void UpdateDrag (Vector3 relativeVelocity) {
		// Drag grows with the square of each local velocity component and keeps its opposing sign.
		// For x = 10 it is -100 before the multiplier.
		Vector3 relativeForce = new Vector3(-relativeVelocity.x * Mathf.Abs(relativeVelocity.x), -relativeVelocity.y * Mathf.Abs(relativeVelocity.y), -relativeVelocity.z * Mathf.Abs(relativeVelocity.z));
		Vector3 force = Vector3.Scale(dragMultiplier, relativeForce);			
		
		// Lateral drag is scaled by topSpeed over current speed, so sideways slip is resisted
		// harder at lower total speeds.
		force.x *= topSpeed / relativeVelocity.magnitude;
		
		// Below 5 units of sideways speed, the quadratic form is replaced by linear drag, so small
		// slides are damped without a tiny squared value.
		if(Mathf.Abs(relativeVelocity.x) < 5){
			force.x = -relativeVelocity.x * dragMultiplier.x;
		}
		
		rigidbody.AddForce(transform.TransformDirection(force) * rigidbody.mass * Time.deltaTime);
	}

    public void CalculateEnginePower(Vector3 relativeVelocity)
    {
    }
	
	public void OnCollisionStay(Collision other) {
		if(name == "OpponentPlayer"){ return; }
		
		// Follow the normal of the road surface being driven on
		RoadSurface road = other.gameObject.GetComponent<RoadSurface>();
		// The stored road normal only moves to normals within 20 degrees of the current one, so
		// wall and edge contacts do not tilt it.
		if(road && other.contacts.Length > 0 && Vector3.Angle(other.contacts[0].normal, roadNormal) < 20)
		{
			roadNormal = other.contacts[0].normal;
		}
		
		// Walls are recognised by the instanced physics material's name; each frame of contact
		// counts as a bump toward the stuck reset.
		if(other.collider.material.name == "Walls (Instance)")
		{
			Debug.Log("touching something else!" + Time.time);
			recentWallBumps++;
			// Compares the contact point with a point one unit to the car's right and one to its
			// left. A wall on the right pushes the car left, and the reverse.
			if(Vector3.Distance(transform.position + transform.right, other.contacts[0].point) < Vector3.Distance(transform.position - transform.right, other.contacts[0].point))
				BounceOffWall(transform.right * -1);
			else
				BounceOffWall(transform.right);
		}
	}
	
	public void OnCollisionEnter(Collision other) {
		if(name == "OpponentPlayer"){ return; }
		
		// Any contact handled as a ragdoll, audio or tunnel object is not treated as a wall below.
		bool handled = false;
		
		// Check for ragdoll triggers
		if(!Constant.isMultiplayer)
		{
			ACRagdollTrigger ragdollTrigger = other.gameObject.GetComponentInChildren<ACRagdollTrigger>();
			// Only outside multiplayer, and only at or above the trigger's minimum speed. A life
			// is taken, and its result is handed to the ragdoll call.
			if(ragdollTrigger && !ragdollTrigger.IsTrigger && rigidbody.velocity.magnitude >= ragdollTrigger.MinSpeed)
			{
				Debug.Log("HIT RAGDOLL COLLLLLLIDER");
				gameObject.GetComponent<ACPlayer>().Ragdoll(GameObject.FindWithTag("level control").GetComponentInChildren<ranking>().decLives());
				handled = true;
			}
		}
		
		// Check if audio is attached
		ACAudioTrigger audioTrigger = other.gameObject.GetComponentInChildren<ACAudioTrigger>();
		if(audioTrigger && !audioTrigger.IsTrigger)
		{
			audioTrigger.PlayAudio();
			handled = true;
			// A smash sound also counts as a hit on the car's attack component.
			if(audioTrigger.soundEffect.name == "smash")
				attack.OnHit(false);
		}
		
		// Check for tunnel audio triggers
		ACTunnelAudioTrigger tunnelAudioTrigger = other.gameObject.GetComponentInChildren<ACTunnelAudioTrigger>();
		if(tunnelAudioTrigger && !tunnelAudioTrigger.IsTrigger)
		{
			gameObject.GetComponent<SoundController>().SetTunnelAudio(true);
			handled = true;
		}
		
		// Anything that is neither road nor an opponent counts as a wall
		if(!handled)
		{
			RoadSurface road = other.gameObject.GetComponent<RoadSurface>();
			ACComputerControl computerControl = other.gameObject.GetComponent<ACComputerControl>();
			// Contacts with other computer-driven cars are not wall bounces, and a collision
			// without contact points is skipped because contacts[0] is read.
			if(road == null && computerControl == null && other.contacts.Length > 0)
			{
				recentWallBumps++;
				if(Vector3.Distance(transform.position + transform.right, other.contacts[0].point) < Vector3.Distance(transform.position - transform.right, other.contacts[0].point))
					BounceOffWall(transform.right * -1);
				else
					BounceOffWall(transform.right);
			}
		}
	}
	
	/// <summary>
	/// Turns the car back toward the track, pushes it off the wall and re-aims its speed along its
	/// new heading. normal is the side away from the wall.
	/// </summary>
	public void BounceOffWall(Vector3 normal){
		// Do Crash Effects
		attack.ScrapeMetal();
		attack.cancelTrick();
		
		// Carry close enemies along while the car is turned
		if (rightEnemyIsClose)
			playerScript.rightEnemy.transform.parent = transform;
		if (leftEnemyIsClose)
			playerScript.leftEnemy.transform.parent = transform;
		
		// Determine how much to straighten out the rotation
		float angleToTargetFromRigidBody = AngleAroundAxis(transform.forward, waypoints[waypointsPassed].position - rigidbody.position, roadNormal);
		transform.RotateAround(rigidbody.position, roadNormal, angleToTargetFromRigidBody * rotationCorrectionFactor);

		// Remaining difference between the heading and the waypoint's own forward axis, checked
		// after the first correction.
		float wallAngle = AngleAroundAxis(transform.forward, waypoints[waypointsPassed].forward, roadNormal);

		// Only a difference over 10 degrees is corrected; the turn stops 10 degrees short, or 15
		// when the road bends toward the hit side.
		if (Mathf.Abs(wallAngle) > 10) {
			
			// At the first waypoint the previous index is clamped to 0 instead of wrapping, so the
			// road bend measures 0 there.
			int previousWaypoint = waypointsPassed - 1;
			if (previousWaypoint < 0)
				previousWaypoint = 0;
			
			float roadCurveAngle = AngleAroundAxis(waypoints[previousWaypoint].forward, waypoints[waypointsPassed].forward, roadNormal);
			
			float extraAngle = 10;
			
			// Example: wallAngle -30 with road bend -5 uses 15, a turn of -15 that leaves the
			// heading 15 degrees off. wallAngle 30 with bend -5 uses 10, a turn of 20.
			if (wallAngle < 0) {
				
				if (roadCurveAngle < 0) {Debug.Log("HITTING INSIDE LEFT WALL " + roadCurveAngle); extraAngle = 15;}
				
				transform.RotateAround(rigidbody.position, roadNormal, wallAngle + extraAngle);	
			}
			
			else {
				if (roadCurveAngle > 0) { Debug.Log("HITTING INSIDE RIGHT WALL " + roadCurveAngle); extraAngle = 15;}
				transform.RotateAround(rigidbody.position, roadNormal, wallAngle - extraAngle);	
			}
		}
		
		//some code to align up vector with road normal
		float roadNormalAngle = Vector3.Angle(transform.up, roadNormal);
		Vector3 axis = Vector3.Cross(transform.up, roadNormal);
		transform.RotateAround(rigidbody.position, axis, roadNormalAngle);
		yaw = transform.eulerAngles.y;
		
		// Set the Position to account for tendancy to stick
		transform.position += normal * positionCorrectionDistance;
		
		// Enemies are detached again only after the rotation and the push.
		if (rightEnemyIsClose)
			playerScript.rightEnemy.transform.parent = null;
		if (leftEnemyIsClose)
			playerScript.leftEnemy.transform.parent = null;
		
		// Re-checks air time after the push, since the car may now sit off the ground.
		CheckIfAirborne ();

		attack.WobbleNow();
		
		rigidbody.angularVelocity = Vector3.zero;
		// Spin is removed, and all speed is redirected along the new heading with
		// speedReductionFactor taken off.
		rigidbody.velocity = transform.forward * rigidbody.velocity.magnitude * (1 - speedReductionFactor);
	}
	
	
	/// <summary>
	/// Sweeps the car's collider straight down its own up axis to measure the gap to the ground,
	/// updating timeAirborne, the attack's airborne flag and extra gravity.
	/// </summary>
	public void CheckIfAirborne () {
		
		
		// The car is lifted 10 units before sweeping so ground it already touches is still hit;
		// both branches lower it again, so the net position change is zero.
		transform.position = new Vector3(transform.position.x, transform.position.y + 10, transform.position.z);
		RaycastHit hit;
		float maxDist = 1000;
		bool groundFound = rigidbody.SweepTest(-transform.up, out hit, maxDist);
		
		if (groundFound) {
			
			// Airborne means the gap, minus the 10-unit lift, is more than half the car's height.
			if (hit.distance > 10 + transform.lossyScale.y/2) {
				
				timeAirborne += Time.deltaTime;
				
				attack.SetAirborne(true);
				// Extra downward velocity each call while airborne: 0.5 on the low-gravity level,
				// 1.5 elsewhere.
				rigidbody.velocity -= Vector3.up * gravityBoostMultiplier;
				
				//align up vector with world up, a little each frame
				float roadNormalAngle = Vector3.Angle(transform.up, Vector3.up);
				Vector3 axis = Vector3.Cross(transform.up, Vector3.up);
				transform.RotateAround(transform.position, axis, roadNormalAngle * Time.deltaTime);
				
				yaw = rigidbody.rotation.eulerAngles.y;
				
			}
			
			else {
				// Landing clears the airborne state only once; later grounded calls find
				// timeAirborne already 0.
				if (timeAirborne != 0) {
					attack.SetAirborne(false);
					timeAirborne = 0;
				}
			}
			
			transform.position = new Vector3(transform.position.x, transform.position.y - 10, transform.position.z);
		}
		
		//no ground found below, count the time as airborne
		else{			
			// With nothing below within 1000 units, time still counts, so Update resets the car
			// after 2 seconds.
			timeAirborne += Time.deltaTime;
			transform.position = new Vector3(transform.position.x, transform.position.y - 10, transform.position.z);
		}
	}
	
	/// <summary>
	/// Counterpart of the collision audio start in OnCollisionEnter; only loop-until-exit sounds
	/// are stopped.
	/// </summary>
	public void OnCollisionExit(Collision other) {
		if(name == "OpponentPlayer"){ return; }

		ACAudioTrigger audioTrigger = other.gameObject.GetComponentInChildren<ACAudioTrigger>();
		if(audioTrigger && !audioTrigger.IsTrigger && audioTrigger.LoopUntilExit)
		{
			audioTrigger.StopAudio();
		}
		
		ACTunnelAudioTrigger tunnelAudioTrigger = other.gameObject.GetComponentInChildren<ACTunnelAudioTrigger>();
		if(tunnelAudioTrigger && !tunnelAudioTrigger.IsTrigger)
		{
			gameObject.GetComponent<SoundController>().SetTunnelAudio(false);
		}
	}
	
	/// <summary>
	/// Does nothing unless a rear wheel is on road. It adds velocity directly instead of a force,
	/// so mass does not matter.
	/// </summary>
	public void ApplyThrottle(bool canDrive, Vector3 relativeVelocity)
    {
        if (canDrive)
        {
            // Forward motion is capped at topSpeed boosted by nitro; when not moving forward, the
            // cap is 10.
            float maxDriveVelocity = 0;
            if (relativeVelocity.z > 0)
            {
                maxDriveVelocity = topSpeed * (1.0f + nitro);

            }
            else
            {
                maxDriveVelocity = 10;
            }

            float force = 0;
            // Throttle gives force scaled by nitro. With no input, deceleration opposes the
            // current forward or backward motion.
            if (Mathf.Abs(throttle) > 0.001f )
            {
                force = throttle * acceleration * (1.0f + nitro);
            }
            else if(relativeVelocity.z > 0)
            {
                force = -deceleration;
            }
            else
            {
                force = deceleration;
            }

            Vector3 finalAppliedForce = transform.forward * (force);

            // The cap compares the whole velocity, vertical included, so once over the cap no
            // throttle is added at all.
            if(rigidbody.velocity.sqrMagnitude < Mathf.Pow(maxDriveVelocity, 2))
            {
                rigidbody.velocity += finalAppliedForce * Time.deltaTime;
            }
			
			// Ensure minimum speed during trick
			if (attack.IsTricking()){
				// While a trick runs, forward speed is raised to at least m_MinTrickSpeed by
				// setting the velocity along the heading.
				Vector3 localVelocity = transform.InverseTransformDirection(rigidbody.velocity);
				if(localVelocity.z < attack.m_MinTrickSpeed){
					rigidbody.velocity = transform.forward * attack.m_MinTrickSpeed;
				}
			}
			
			// Keep him on the ground, however, disregard road normal
			rigidbody.velocity += -transform.up * 10 * Time.deltaTime;
		}
    }

	/* Utility functions */
	public bool HaveTheSameSign(float first, float second)
    {
        // Mathf.Sign returns 1 for zero, so zero counts as positive here.
        if (Mathf.Sign(first) == Mathf.Sign(second))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Two straight lines that meet at 1 when normPower is 1: 0 gives 20, 0.5 gives 10.5, and 2
    /// gives 0.1.
    /// </summary>
    public float EvaluateNormPower(float normPower)
    {
        if (normPower < 1)
        {
            return 20 - normPower * 19;
        }
        return 1.9f - normPower * 0.9f;
    }
	
	/// <summary>
	/// Speeds above half of topSpeed get minimumTurn. Lower speeds blend linearly toward
	/// maximumTurn at standstill.
	/// </summary>
	public float EvaluateSpeedToTurn(float speed)
	{
		//small slide of speed range around topSpeed
		if (speed > topSpeed / 2)
		{
			return minimumTurn;
		}
		
		// percent of speed below half top speed, second term multiplied by ratio for curve by integer amounts between top and bottom turn
		float percentageOfSpeedRangeBelowHalf = 1 - (speed / (topSpeed / 2));
		
		
		// With topSpeed 250, turns 7 and 18 and speed 62.5, the fraction is 0.5, giving 12.5.
		return minimumTurn + (percentageOfSpeedRangeBelowHalf * (maximumTurn - minimumTurn));
	}
	
	/// <summary>
	/// Forward speed only, converted from units per second to thousands of units per hour, which is
	/// km/h when a unit is a metre. Reversing gives a negative value.
	/// </summary>
	public float GetSpeed() {
		return transform.InverseTransformDirection(rigidbody.velocity).z * 3600f / 1000f;
	}
	
	public override bool IsInNitro ()
	{
		return inNitro;
	}
	
	public float GetNitro ()
	{
		return nitroRemaining;
	}
	
	/// <summary>
	/// Sets the stock directly with no cap, then refreshes the HUD.
	/// </summary>
	public void SetNitro(float nitroRemaining) {
		this.nitroRemaining = nitroRemaining;
		UpdateNitroIcons();
	}
	
	/// <summary>
	/// Adds to the stock and clamps at maxNitroCapacity before refreshing the HUD.
	/// </summary>
	public void AddNitro(float nitroAddition) {
		this.nitroRemaining += nitroAddition;
		if (this.nitroRemaining > maxNitroCapacity) {
			this.nitroRemaining = maxNitroCapacity;
		}
		UpdateNitroIcons();
	}
	
	/// <summary>
	/// Stops every sound started by a pickup trigger. Destroyed triggers compare equal to null in
	/// Unity and are skipped.
	/// </summary>
	public void ClearAudioTriggers() {
		foreach(ACAudioTrigger tr in audioTriggers) {
			if (tr != null) {
				tr.StopAudio();
			}
		}
		audioTriggers.Clear();
	}

    /* WHEEL CLASS */
    public class Wheel
    {
        public WheelCollider collider;
        public Transform wheelGraphic;
        public Transform tireGraphic;
        /// <summary>
        /// Set by SetupWheel: front wheels steer and rear wheels drive, and CalculateState reads
        /// these flags.
        /// </summary>
        public bool driveWheel;
        public bool steerWheel;

        public int lastSkidmark = -1;
        public Vector3 lastEmitPosition = Vector3.zero;
        public float lastEmitTime = Time.time;

        public Vector3 wheelVelo = Vector3.zero;
        public Vector3 groundSpeed = Vector3.zero;
    }

	/// <summary>
	/// Projects both directions onto the plane across the axis and returns their angle, with a sign
	/// from the cross product. Forward to right about up gives +90.
	/// </summary>
	private static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis)
         {
             // Project A and B onto the plane orthogonal target axis
             dirA = dirA - Vector3.Project (dirA, axis);
             dirB = dirB - Vector3.Project (dirB, axis);
             
             // Find (positive) angle between A and B
             float angle = Vector3.Angle (dirA, dirB);
             
             // Return angle multiplied with 1 or -1
             return angle * (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0 ? -1 : 1);
     }	
}
