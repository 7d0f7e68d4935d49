/*
 * Runs one computer-controlled biker. Start picks a bike, rider, weapon, body texture and helmet
 * or hair, either preset by the public selection fields or chosen at random, and binds the
 * animation names for that bike. Each frame, Update times the crash-and-respawn cycle, crashes the
 * rider on too much tilt, handles hit and gesture animations, runs the react-then-attack cycle
 * against the player and animates smoothed steering. Damage arrives through OnHit and OnInstaKill,
 * and a hard collision with another ACEnemy crashes both riders. The ACComputerControl on the
 * parent supplies steering, ragdoll and respawn. The player's ACPlayer and ACAttack are found by
 * the "player" tag.
 */
using UnityEngine;

public class ACEnemy : MonoBehaviour
{
	// How many hits until destroyed
	public int maxHitPoints = 3;
  /// <summary>
  /// Hit points restored on respawn, always equal to maxHitPoints; m_iHitPoints is the live count
  /// that hits lower.
  /// </summary>
  private int m_HitPoints;

    public GameObject m_HealthBar;

	
    public Texture m_HealthBarFull;
    public Texture m_HealthBarTwoThirds;
    public Texture m_HealthBarOneThird;
	
	public Transform m_AttackPosition;
	public float m_AttackDistance = 4.5f;
	
	public float m_MinimumReactionTime = 1.0f;
	public float m_MaximumReactionTime = 4.0f;
	
	public AudioSource m_AudioSource;
	
	public AudioSource m_EngineSource;
	
    /// <summary>
    /// Trick clip names without the bike prefix; OnStuntTrigger adds "GSX_", "MUZ_", "CBR_" or
    /// "CHP_" before playing one.
    /// </summary>
    public string[] tricksCBR;
    public string[] tricksGSX;
    public string[] tricksMUZ;
    public string[] tricksCHP;
    /// <summary>
    /// Points at one of the four arrays above, chosen in Start by selectedBike (0 GSX, 1 MUZ, 2
    /// CBR, 3 CHP); it stays null for any other bike index.
    /// </summary>
    private string[] tricks;
	
	public GameObject[] riderHeadObjects;
    public Renderer[] riderHeadRenderers;
	
	public GameObject[] riderHairObjects;
	
	public GameObject[] riderBodyObjects;
	public Renderer[] riderBodyRenderers;
	
	public GameObject[] bikeObjects;
	public Renderer[] bikeRenderers;
	
	public GameObject totalRiderMesh;
	
	public Texture[] riderHelmetTextures;
	public Texture[] riderBodyTextures;

	public GameObject[] weaponObjects;
	
	public GameObject riderHeadStuffGroup;
	public GameObject riderHelmetGroup;
	public GameObject riderHelmet;
	
	/// <summary>
	/// Number of random leather textures for riders other than rider 1; rider 1 always gets the
	/// texture at this index, just past that range.
	/// </summary>
	public int totalLeatherColors;
	
	public int totalRiderBodies;
	public int totalBikeSkins;	

	public AudioClip m_PunchClip;
	public AudioClip m_KickClip;
	public AudioClip[] m_EngineClip;
	public AudioClip[] m_SwingWeaponClip;
	public AudioClip[] m_CrashClip;
	public AudioClip[] m_Hit1Clip;
	public AudioClip[] m_Hit2Clip;
	public AudioClip[] m_FUClip;
	public AudioClip[] m_HappyClip;
	public AudioClip[] m_DisappointClip;
	public AudioClip[] m_Wobble1Clip;
	public AudioClip[] m_Wobble2Clip;

	public float m_CrashVelocity = 30.0f;
	
	public int respawnCount = 3;
	
	public float crashTime = 2.0f;
	
	public float attackSpeed = 2.8f;
	
	public float aggressionLikelihood = 0.8f;
	
	/// <summary>
	/// Rolled each time a trick starts, true with probability aggressionLikelihood; read through
	/// IsAggressive.
	/// </summary>
	private bool aggressive;
	
	// Have we crashed?
	private bool m_bCrashed;
	
	// Attack stuff
	private bool m_bIsAttacking;
	private bool m_bIsAttackingLeft;
	private bool m_bIsReacting;
	/// <summary>
	/// Seconds left before a reacting enemy starts its attack; Update counts it down to zero.
	/// </summary>
	private float m_fReactionTime;
	private Vector3 m_AttackDirection;
	private bool m_bIsHit;
	
	// SMOOTHED STEERING TO AVOID DISCRETE ISSUES
	private float m_fCurrentSteer;
	private float m_fSteerVelocity;
	
	// Local copy
	private int m_iHitPoints;
	
	private bool isTricking;
	
	/// <summary>
	/// Seconds spent crashed so far, compared against actualCrashTime to decide when to respawn.
	/// </summary>
	private float curCrashTime;

    private ACPlayer thePlayerBrain;

    private ACAttack attackScript;

	private UISlider healthSlider;
	
	private bool hasSetHealthBar;
	
	/// <summary>
	/// Crash duration for the current crash: crashTime normally, halved by OnInstaKill.
	/// </summary>
	private float actualCrashTime;
	
	private GameOverlayObject gameOverlay;
	
	private pauseMenu m_PauseMenu;
	
	private ACComputerControl computerControlScript;
	
	private bool helmetted;
	
	/// <summary>
	/// A negative value means "choose at random in Start"; a value set beforehand is kept as given.
	/// </summary>
	public int selectedBike = -1;
	public int selectedRider = -1;
    public int selectedHairdo = -1;
	public int bodyTexture = -1;
	public int helmetTexture = -1;
	
	/// <summary>
	/// One-based: a value above zero selects weaponObjects[selectedWeapon - 1], and a value below
	/// one means no weapon.
	/// </summary>
	public int selectedWeapon = -1;
	
	/// <summary>
	/// Chance from 0 to 1 that Start gives a weapon when none is preset.
	/// </summary>
	public float weaponProbability;
	
	// For consistency
    private string animString_mountBike;
    private string animString_punchLeft;
    private string animString_kickLeft;
    private string animString_swingLeft;
    private string animString_punchRight;
    private string animString_kickRight;
    private string animString_swingRight;
    private string animString_turnLeft;
    private string animString_turnRight;
    private string animString_wobble;
    private string animString_wobble2;
    private string animString_idle;
    private string animString_driveLoop;
    private string animString_getHit1;
    private string animString_getHit2;
    private string animString_fu;
    private string animString_happy;
    private string animString_disappointed;
	
	/// <summary>
	/// Full prefixed name of the trick clip last started; isTricking clears once this clip stops
	/// playing.
	/// </summary>
	private string curTrick = string.Empty;
	
	public void Awake()
	{
    // Hit points are set here as well as in Start, so they already hold maxHitPoints before Start
    // runs.
    m_iHitPoints = maxHitPoints;
    m_HitPoints = maxHitPoints;
	}
	
	public void Start()
	{
		// Used by UpdateHitPoints and hidden while crashed; the null checks elsewhere allow a
		// health bar with no slider.
		healthSlider = m_HealthBar.GetComponentInChildren<UISlider>();
		
		gameOverlay = (GameOverlayObject)FindObjectOfType(typeof(GameOverlayObject));
		
		m_PauseMenu = (pauseMenu)FindObjectOfType(typeof(pauseMenu));
		
		// The control script sits on the parent object, which is also the transform used for
		// distance, side and tilt checks.
		computerControlScript = transform.parent.GetComponent<ACComputerControl>();
		if(selectedBike < 0)
		{
			selectedBike = UnityEngine.Random.Range(0, bikeObjects.Length);
		}
		
		for(int i = 0; i < bikeObjects.Length; i++)
		{
			// Only the chosen bike stays visible; the engine clip and the crash and respawn code
			// use the same index.
			bikeObjects[i].SetActive(i == selectedBike);
		}
		
		m_EngineSource.clip = m_EngineClip[selectedBike];
		if(m_EngineSource.clip)
		{
			m_EngineSource.Play();
		}

		if(computerControlScript.isCop)
		{
      Debug.Log("sure is a cop! " + bikeObjects[selectedBike].name);
			Light[] childLights = bikeObjects[selectedBike].transform.GetComponentsInChildren<Light>();
			foreach(Light light in childLights)
			{
				Debug.Log("TURN THIS COP'S LIGHT ON!!!!");
				light.gameObject.SetActive(true);
				light.enabled = true;
			}
		}
		
		// Weapon time
		if(selectedWeapon < 0 && UnityEngine.Random.value < weaponProbability)
		{
			// Random.Range with ints excludes the upper bound, so with three weapons this yields 1
			// to 3, which maps to indices 0 to 2 below.
			selectedWeapon = UnityEngine.Random.Range(1, weaponObjects.Length+1);
			weaponObjects[selectedWeapon-1].SetActive(true);
		}
		
		if(selectedRider < 0)
		{
			selectedRider = UnityEngine.Random.Range(0, riderBodyObjects.Length);
			Debug.Log("chose randomly " + selectedRider + " out of " + riderBodyObjects.Length);
		}
		
		// Bodies and heads are matched by index, so riderHeadObjects must be at least as long as
		// riderBodyObjects.
		for(int i = 0; i < riderBodyObjects.Length; i++)
		{
			riderBodyObjects[i].SetActive(i == selectedRider);
			riderHeadObjects[i].SetActive(i == selectedRider);
		}
		
		Debug.Log("about to skin " + selectedRider);
		if(selectedRider == 1)
		{
			Debug.Log("lady body chosen " + selectedRider);
			// Rider 1 always uses the one texture after the random range, overriding any preset
			// bodyTexture. With totalLeatherColors = 4, other riders roll 0 to 3 and rider 1 gets
			// 4.
			bodyTexture = totalLeatherColors;
		}
		else
		{
			Debug.Log("man body chosen " + selectedRider);
			if(bodyTexture < 0)
			{
				bodyTexture = UnityEngine.Random.Range(0, totalLeatherColors);
			}
		}
		
		Debug.Log("skin chosen " + bodyTexture);
		riderBodyRenderers[selectedRider].material.mainTexture = riderBodyTextures[bodyTexture];
		
		// Range(0, 2) returns 0 or 1, so about half of riders get a helmet, even when a helmet
		// texture or hairdo was preset.
		if(UnityEngine.Random.Range(0, 2) > 0)
		{
			helmetted = true;
			riderHelmet.SetActive(true);
			riderHelmetGroup.SetActive(true);
			
			riderHeadStuffGroup.SetActive(true);
			
			if(helmetTexture < 0)
			{
				helmetTexture = UnityEngine.Random.Range(0, riderHelmetTextures.Length);
			}
			riderHelmet.renderer.material.mainTexture = riderHelmetTextures[helmetTexture];
			// A negative value marks the rider as helmeted with no hairdo; every hair object is
			// hidden below.
			selectedHairdo = -10;
			
			for(int i = 0; i < riderHairObjects.Length; i++)
			{
				riderHairObjects[i].SetActive(false);
			}
		}
		else
		{	
			riderHelmetGroup.SetActive(false);
			
			riderHeadStuffGroup.SetActive(true);
			
			riderHelmet.SetActive(false);
			
			if(selectedHairdo < 0)
			{
				selectedHairdo = UnityEngine.Random.Range(0, riderHairObjects.Length);
			}
			for(int i = 0; i < riderHairObjects.Length; i++)
			{
				riderHairObjects[i].SetActive(i == selectedHairdo);
			}
		}
		
		
		
		// Hit points are set again after the look is chosen; both fields start from maxHitPoints.
		m_iHitPoints = maxHitPoints;
		m_HitPoints = maxHitPoints;
		
		// Binds every animation name to the chosen bike's clip set. For a bike index outside 0 to
		// 3, the names and tricks stay unset.
		if(selectedBike == 0)
		{
			tricks = tricksGSX;
      animString_mountBike = "GSX_mountBike";
      animString_punchLeft = "GSX_punchLeft";
      animString_kickLeft = "GSX_kickLeft";
      animString_swingLeft = "GSX_swingLeft";
      animString_punchRight = "GSX_punchRight";
      animString_kickRight = "GSX_kickRight";
      animString_swingRight = "GSX_swingRight";
      animString_turnLeft = "GSX_turnLeft";
      animString_turnRight = "GSX_turnRight";
      animString_wobble = "GSX_wobble";
      animString_wobble2 = "CBR_wobble2";
      animString_idle = "GSX_idle";
      animString_driveLoop = "GSX_driveLoop";
      animString_getHit1 = "GSX_hit1";
      animString_getHit2 = "GSX_hit2";
      animString_fu = "GSX_fu";
      animString_happy = "GSX_happy";
      animString_disappointed = "GSX_dissapointed";
		}
		if(selectedBike == 1)
		{
			tricks = tricksMUZ;
      animString_mountBike = "MUZ_mountBike";
      animString_punchLeft = "MUZ_punchLeft";
      animString_kickLeft = "MUZ_kickLeft";
      animString_swingLeft = "MUZ_swingLeft";
      animString_punchRight = "MUZ_punchRight";
      animString_kickRight = "MUZ_kickRight";
      animString_swingRight = "MUZ_swingRight";
      animString_turnLeft = "MUZ_turnLeft";
      animString_turnRight = "MUZ_turnRight";
      animString_wobble = "MUZ_wobble";
      animString_wobble2 = "CBR_wobble2";
      animString_idle = "MUZ_idle";
      animString_driveLoop = "MUZ_driveLoop";
      animString_getHit1 = "MUZ_hit1";
      animString_getHit2 = "MUZ_hit2";
      animString_fu = "MUZ_fu";
      animString_happy = "MUZ_happy";
      animString_disappointed = "MUZ_dissapointed";
		}
		if(selectedBike == 2)
		{
			tricks = tricksCBR;
     animString_mountBike = "CBR_mountBike";
      animString_punchLeft = "CBR_punchLeft";
      animString_kickLeft = "CBR_kickLeft";
      animString_swingLeft = "CBR_swingLeft";
      animString_punchRight = "CBR_punchRight";
      animString_kickRight = "CBR_kickRight";
      animString_swingRight = "CBR_swingRight";
      animString_turnLeft = "CBR_turnLeft";
      animString_turnRight = "CBR_turnRight";
      animString_wobble = "CBR_wobble";
      animString_wobble2 = "CBR_wobble2";
      animString_idle = "CBR_idle";
      animString_driveLoop = "CBR_driveLoop";
      animString_getHit1 = "CBR_hit1";
      animString_getHit2 = "CBR_hit2";
      animString_fu = "CBR_fu";
      animString_happy = "CBR_happy";
      animString_disappointed = "CBR_dissapointed";
		}
		if(selectedBike == 3)
		{
			tricks = tricksCHP;
     animString_mountBike = "CHP_mountBike";
      animString_punchLeft = "CHP_punchLeft";
      animString_kickLeft = "CHP_kickLeft";
      animString_swingLeft = "CHP_swingLeft";
      animString_punchRight = "CHP_punchRight";
      animString_kickRight = "CHP_kickRight";
      animString_swingRight = "CHP_swingRight";
      animString_turnLeft = "CHP_turnLeft";
      animString_turnRight = "CHP_turnRight";
      animString_wobble = "CHP_wobble";
      animString_wobble2 = "CBR_wobble2";
      animString_idle = "CHP_idle";
      animString_driveLoop = "CHP_driveLoop";
      animString_getHit1 = "CHP_hit1";
      animString_getHit2 = "CHP_hit2";
      animString_fu = "CHP_fu";
      animString_happy = "CHP_happy";
      animString_disappointed = "CHP_dissapointed";
		}

		// Only these four attack clips have their speed scaled by attackSpeed; each is checked
		// first because the clip may be missing.
		animation.Play(animString_mountBike);
		if(animation[animString_kickRight])
		{
			animation[animString_kickRight].speed = attackSpeed;
		}
		if(animation[animString_punchLeft])
		{
			animation[animString_punchLeft].speed = attackSpeed;
		}
		if(animation[animString_swingLeft])
		{
			animation[animString_swingLeft].speed = attackSpeed;
		}
		if(animation[animString_swingRight])
		{
			animation[animString_swingRight].speed = attackSpeed;
		}	
		
		ShaderForQuality sfq = GetComponent<ShaderForQuality>();
		if(sfq)
		{
			sfq.AdjustShaders();
		}
	}
	
	// Call when crash happens
	public void Crash()
	{
		// Only do this once
		if (m_bCrashed == false)
		{
			// The crash timer starts at its full length; OnInstaKill shortens it after this call
			// returns.
			actualCrashTime = crashTime;
			
			// Disable model mesh
			bikeObjects[selectedBike].SetActive(false);
			
			// Remember that we've crashed
			m_bCrashed = true;
			

			
			// Hidden while crashed and shown again in Update on respawn.
			if(healthSlider != null)
			{
				healthSlider.gameObject.SetActive(false);
			}
			
			// Some sound
			m_AudioSource.clip = m_CrashClip[selectedRider];
			if(m_AudioSource.clip)
			{
				Debug.Log("ENEMY PLAY THE CRASH SOUND NOWWWWWWWW!!!!!! " + selectedRider);
				m_AudioSource.Play();
			}
			
			curCrashTime = 0.0f;
		}
		
		
		// Runs on every call, outside the once-only guard, so repeated crashes keep asking the
		// controller to ragdoll.
		computerControlScript.Ragdoll();
	}
	
	public void DisappearTheRider()
	{
		Debug.Log("DEISPPAEAR IT!");
		// Hides the rider and any weapon without touching the bike; Update turns these back on
		// when the crash timer runs out.
		if(selectedWeapon > 0)
		{
			weaponObjects[selectedWeapon-1].SetActive(false);
		}
		totalRiderMesh.SetActive(false);
		
		riderHelmetGroup.SetActive(false);
		riderHelmet.SetActive(false);
		riderHeadStuffGroup.SetActive(false);
		
	}
	
	// Check crash?
	public bool HasCrashed()
	{
		return m_bCrashed;
	}

  // Call when we're hit
  public void OnHit(bool blood)
  {
    Debug.Log("ENEMY ON HIT");
    // Hits are ignored while crashed. With maxHitPoints = 3, the first hit takes 3 to 2, the
    // second 2 to 1, and the third crashes without lowering the count.
    if(m_bCrashed == false)
    {
	    if(blood)
	    {
		    gameOverlay.ShowBloodSpatter(gameObject);
	    }
      if (m_iHitPoints == 1)
      {
	      // Crash time!
	      Crash();
      }
			
			// Checked again because the Crash call above sets m_bCrashed, which skips the hit
			// animation and the decrement on the final hit.
			if(m_bCrashed == false)
			{
				// Play hit 1 or 2
				float randomness = UnityEngine.Random.value;
				if(randomness < 0.5f)
				{
					animation.CrossFade(animString_getHit1);
					m_AudioSource.clip = m_Hit1Clip[selectedRider];
				}
				else
				{
					animation.CrossFade(animString_getHit2);
					m_AudioSource.clip = m_Hit2Clip[selectedRider];
				}
				
				if(m_AudioSource.clip)
				{
					m_AudioSource.Play();
				}
				
				// Sets m_bIsHit, which blocks CheckAttack and turning until every hit and gesture
				// clip has stopped.
				UpdateHitPoints(m_iHitPoints-1);
			
				// Reset attack state
				m_bIsHit = true;
				m_fReactionTime = 0.0f;
				m_bIsReacting = false;
				m_bIsAttacking = false;
			}
    }
  }
	
	public void PlayRandomGesture()
	{
		// Integer range 0 to 3, so each of the four branches has a one-in-four chance.
		int curRandom = UnityEngine.Random.Range(0,4);
		
		if(curRandom < 1)
		{
			// Tis the player?
			if(thePlayerBrain.leftEnemy != null)
			{
				animation.CrossFade(animString_disappointed);
				m_AudioSource.clip = m_DisappointClip[selectedRider];
			}
			else
			{
				animation.CrossFade(animString_fu);
				m_AudioSource.clip = m_FUClip[selectedRider];
			}
		}
		else if(curRandom < 2)
		{
			animation.CrossFade(animString_happy);
			m_AudioSource.clip = m_HappyClip[selectedRider];
		}
		else if(curRandom < 3)
		{
			animation.CrossFade(animString_wobble);
			m_AudioSource.clip = m_Wobble1Clip[selectedRider];			
		}
		else
		{
			animation.CrossFade(animString_wobble2);
			m_AudioSource.clip = m_Wobble2Clip[selectedRider];
		}
		
		if(m_AudioSource.clip)
		{
			m_AudioSource.Play();
		}
	}
		
	public void OnInstaKill()
	{
		// Forcing one hit point makes the following OnHit crash the rider at once.
		UpdateHitPoints(1);
		OnHit(true);
		
		// Runs after OnHit so the halved time replaces the value Crash just set; without a state
		// named "crash", the normal crash time stays.
		foreach (AnimationState state in animation) 
		{
			if(state.name == "crash")
			{
				state.speed = 2.0f;
				actualCrashTime = crashTime/2.0f;
			}
		}
	}
	
	public void OnStuntTrigger()
	{
		// A trick starts only when none is playing, the rider has not crashed and the bike has
		// tricks.
		if(isTricking == false && !HasCrashed() && tricks.Length > 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, tricks.Length);
			curTrick = tricks[randomIndex];
			
			// Add prefix
			if(selectedBike == 0)
			{
				curTrick = "GSX_" + curTrick;
			}
			if(selectedBike == 1)
			{
				curTrick = "MUZ_" + curTrick;
			}
			if(selectedBike == 2)
			{
				curTrick = "CBR_" + curTrick;
			}
			if(selectedBike == 3)
			{
				curTrick = "CHP_" + curTrick;
			}
			// The clip must exist under the prefixed name and not already be playing; otherwise
			// nothing starts and aggressive keeps its old value.
			if(animation[curTrick] && animation.IsPlaying(curTrick) == false)
			{
				animation.CrossFade(curTrick);
				
				aggressive = (UnityEngine.Random.value < aggressionLikelihood);
				
				isTricking = true;
			}
		}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if(m_bCrashed)
		{
			return;
		}
		
		if (collision.rigidbody) {
			ACEnemy enemyScript = collision.gameObject.GetComponentInChildren<ACEnemy>();
			if (enemyScript) {
        // Squared lengths avoid a square root: with m_CrashVelocity = 30, any relative speed above
        // 30 (squared above 900) crashes both enemies.
        if (collision.relativeVelocity.sqrMagnitude > m_CrashVelocity*m_CrashVelocity) {
          Crash();
          enemyScript.Crash();
        }
      }
    }
  }

	/// <summary>
	/// Sets the slider to the fraction of the maximum: 2 of 3 hit points gives about 0.667.
	/// </summary>
	public void UpdateHitPoints(int newHP)
	{
		m_iHitPoints = newHP;
		if(healthSlider != null)
		{
    		healthSlider.value = m_iHitPoints*1.0f/(maxHitPoints*1.0f);
		}
	}
	
	public void Update()
	{
		// Done on the first Update rather than in Start so the slider reflects the hit points
		// after setup.
		if(hasSetHealthBar == false)
		{
			UpdateHitPoints(m_iHitPoints);
			hasSetHealthBar = true;
		}

    // The player is looked up every frame, so references stay current if the player object is
    // replaced; with no player, the last references stay in use.
    GameObject player = GameObject.FindWithTag("player");

		if(player != null)
		{
			// AttackScript for player doesn't exist? Re-find it!
			if(attackScript == null)
			{
				attackScript = GameObject.FindWithTag("player").GetComponentInChildren<ACAttack>();
			}
			
	    	thePlayerBrain = player.GetComponent<ACPlayer>();
		}

    // Are we crashed then ignore all input
    if (m_bCrashed)
    {
	    // Just do timing on the respawn and such
	    curCrashTime += Time.deltaTime;
	    // When the timer runs out, the bike, weapon, rider mesh and helmet come back, hit points
	    // reset to full and one respawn is used up. Until then, the frame ends here.
	    if(curCrashTime >= actualCrashTime)
	    {
	    	curCrashTime = 0.0f;
		    bikeObjects[selectedBike].SetActive(true);
		    if(selectedWeapon > 0)
		    {
			    weaponObjects[selectedWeapon-1].SetActive(true);
		    }
		    computerControlScript.Respawn();
		    totalRiderMesh.SetActive(true);
		    if(helmetted == true)
		    {
			    riderHelmetGroup.SetActive(true);
			    riderHelmet.SetActive(true);
		    }

			riderHeadStuffGroup.SetActive(true);
			computerControlScript.onFire = false;
			
		    // Remember that we've crashed
		    m_bCrashed = false;
		    transform.parent.rigidbody.drag = 0.1f;
		    
		    UpdateHitPoints(m_HitPoints);
		    if(healthSlider != null)
		    {
		    	healthSlider.gameObject.SetActive(true);
		    }
		    
		    respawnCount--;
	    }
	    else
	    {
	    	return;
	    }
    }
    else
    {
	    // Euler z is in 0 to 360, so tilts past 60 degrees either way crash: 70 crashes, while 330
	    // (a 30-degree lean the other way) does not.
	    float zAngle = transform.parent.localRotation.eulerAngles.z;
	    if(zAngle > 60.0f && zAngle < 300.0f)
	    {
	    	if(HasCrashed() == false)
	    	{
	    		Crash();
	    	}
	    	return;
	    }
    }

	// Reset if stopped hit animation
	if (m_bIsHit && 
	        !animation.IsPlaying(animString_getHit1) &&
	        !animation.IsPlaying(animString_getHit2) &&
	        !animation.IsPlaying(animString_wobble) &&
	        !animation.IsPlaying(animString_wobble2) &&
	        !animation.IsPlaying(animString_happy) &&
	        !animation.IsPlaying(animString_disappointed) &&
	        !animation.IsPlaying(animString_fu)
	        )
	{
		// Cleared only after all hit and gesture clips have stopped, since a gesture can follow a
		// hit.
		m_bIsHit = false;
	}
	
	// If we are getting hit, then maybe play a gesture? Once: the hit clip plays on while it fades out.
	if(((animation.IsPlaying(animString_getHit1) && animation[animString_getHit1].normalizedTime > 0.9f) ||
        (animation.IsPlaying(animString_getHit2) && animation[animString_getHit2].normalizedTime > 0.9f)) &&
        !animation.IsPlaying(animString_wobble) && !animation.IsPlaying(animString_wobble2) &&
        !animation.IsPlaying(animString_happy) && !animation.IsPlaying(animString_disappointed) &&
        !animation.IsPlaying(animString_fu))
	{
		// Fires once a hit clip passes 90 percent and no gesture is playing yet; the gesture then
		// keeps this check from firing again.
		PlayRandomGesture();
	}

    // Check attack state
    CheckAttack();
    // Attacks pause during the player's bonus mode and after game over. The block also needs
    // attackScript and m_PauseMenu to have been found.
    if (m_bIsReacting || m_bIsAttacking)
    {
        if (attackScript.InBonusMode() == false)
        {
            if (m_PauseMenu.IsGameOver() == false)
            {
                // Timer for reacting
                m_fReactionTime = Mathf.Max(m_fReactionTime - Time.deltaTime, 0.0f);
                // The timer stays at zero, so this branch runs every frame of the attack: it
                // starts the attack clip and then waits for the hit frame below.
                if (m_fReactionTime == 0.0f)
                {
                    // Chain into attack
                    m_bIsReacting = false;
                    m_bIsAttacking = true;

                    // Start animation
                    if (m_bIsAttackingLeft == true)
                    {
	                    if(selectedWeapon > 0)
	                    {
		                    animation.CrossFade(animString_swingLeft);
	                    }
	                    else
	                    {
                        	animation.CrossFade(animString_punchLeft);
	                    }
                    }
                    else
                    {
	                    if(selectedWeapon > 0)
	                    {
                        	animation.CrossFade(animString_swingRight);
	                    }
	                    else
	                    {
                        	animation.CrossFade(animString_kickRight);
	                    }
                    }

                    // Fraction of each clip at which the blow lands; swings land earliest, at 40
                    // percent.
                    float normalizedHitFrame_Left = 0.8f;
                    float normalizedHitFrame_Right = 0.6f;
                    float normalizedHitFrame_Swing = 0.4f;

                    // End it in the same way?
                    if ((animation.IsPlaying(animString_punchLeft) && animation[animString_punchLeft].normalizedTime >= normalizedHitFrame_Left) ||
	                    (animation.IsPlaying(animString_kickRight) && animation[animString_kickRight].normalizedTime >= normalizedHitFrame_Right)||
	                    (animation.IsPlaying(animString_swingRight) && animation[animString_swingRight].normalizedTime >= normalizedHitFrame_Swing)
	                    ||
	                    (animation.IsPlaying(animString_swingLeft) && animation[animString_swingLeft].normalizedTime >= normalizedHitFrame_Swing)
	                    )
                    {
                        m_bIsAttacking = false;
                        
                        // Have to check here?
                        if(thePlayerBrain)
                        {
                            Vector3 delta = thePlayerBrain.transform.position - transform.parent.position;
                            // The player takes damage only if within m_AttackDistance when the
                            // blow lands: with 4.5, the squared distance must be at most 20.25.
                            if (delta.sqrMagnitude <= m_AttackDistance * m_AttackDistance)
                            {
                            	if(selectedWeapon > 0)
                            	{
	                                // A weapon hit calls OnHit twice, with false and then true; an
	                                // unarmed hit calls it once with false.
	                                attackScript.OnHit(false);
	                                attackScript.OnHit(true);
	                                m_AudioSource.clip = m_SwingWeaponClip[selectedWeapon-1];
                            	}
                            	else
                            	{
	                                attackScript.OnHit(false);
	                                if(m_bIsAttackingLeft == true)
	                                {
		                                m_AudioSource.clip = m_PunchClip;
	                                }
	                                else
	                                {
		                                m_AudioSource.clip = m_KickClip;
	                                }
                            	}
                            	
                            	if(m_AudioSource.clip)
                            	{
	                            	m_AudioSource.Play();
                            	}
                            }
                        }
                    }
                }
            }
        }
    }

    // GEt the new constrained steer value
    float steer = 0;
    // Turning is skipped while attacking, hit, tricking or crashed; m_fCurrentSteer then keeps its
    // last value.
    if (m_bIsAttacking == false && CanTurn() == true)
    {
        steer = computerControlScript.GetSteer();
        steer = Mathf.Clamp(steer, -1.0f, 1.0f);

        // Damp the steer
        m_fCurrentSteer = Mathf.SmoothDamp(m_fCurrentSteer, steer, ref m_fSteerVelocity, 0.3f);

        if (m_fCurrentSteer < 0.0f) // Steer left
        {
            // The turn clip is scrubbed rather than played: a smoothed steer of -0.5 poses
            // turnLeft at its midpoint.
            animation[animString_turnLeft].normalizedTime = -m_fCurrentSteer;
            animation.CrossFade(animString_turnLeft);
        }
        else if (m_fCurrentSteer > 0.0f) // Steer right
        {
            animation[animString_turnRight].normalizedTime = m_fCurrentSteer;
            animation.CrossFade(animString_turnRight);
        }
    }

	
	if(isTricking)
	{
	if(!animation.IsPlaying(curTrick))
		{
			isTricking = false;
		}
	}
}

public void CheckAttack()
{
    // A rider still playing a hit or gesture cannot start a new reaction.
    if (m_bIsHit == true)
    {
        return;
    }

    // Don't react to multiple enemies
    if (m_bIsReacting == false && m_bIsAttacking == false)
    {
        // Compute direction relative to player
        if (thePlayerBrain != null)
        {
            // The enemy's position in the player's local space gives the side: negative x sets a
            // right-side kick or swing, otherwise a left-side punch or swing.
            if (thePlayerBrain.transform.InverseTransformPoint(transform.parent.position).x < 0.0f)
            {
                m_bIsAttackingLeft = false;
            }
            else
            {
                m_bIsAttackingLeft = true;
            }
		    
            // Only enemies in the player's leftEnemy or rightEnemy slot react, each waiting a
            // random time between the minimum and maximum reaction time.
            if (thePlayerBrain.leftEnemy == transform.parent.gameObject)
            {
                // On left, react
                m_fReactionTime = UnityEngine.Random.Range(m_MinimumReactionTime, m_MaximumReactionTime);
                m_bIsReacting = true;
            }
            else if (thePlayerBrain.rightEnemy == transform.parent.gameObject)
            {
                // On right, react
                m_fReactionTime = UnityEngine.Random.Range(m_MinimumReactionTime, m_MaximumReactionTime);
                m_bIsReacting = true;
            }
        }
    }
}

public Texture GetHeadTexture()
{
	return riderHeadRenderers[selectedRider].material.mainTexture;
}

public Texture GetBodyTexture()
{
	return riderBodyRenderers[selectedRider].material.mainTexture;
}

public Texture GetHelmetTexture()
{
	// Returns null when the rider is not wearing a helmet.
	if(riderHelmet.activeInHierarchy == false)
	{
		return null;
	}
	return riderHelmet.renderer.material.mainTexture;
}

public bool CanTurn()
{
	return m_bIsHit == false && isTricking == false && m_bCrashed == false;
}

// If player is out of range, just cancel what we're doing
public void CancelActions()
{
	m_bIsAttacking = false;
	m_bIsReacting = false;
}

public bool InAction()
{
	// Also true during the mount animation, which Start plays first.
	return m_bIsAttacking || m_bIsReacting || animation.IsPlaying(animString_mountBike);
}

public bool IsTricking()
{
	return isTricking;
}

public bool IsAggressive()
{
	return aggressive;
}
}
