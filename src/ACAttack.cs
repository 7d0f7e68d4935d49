/*
 * Controls the rider on one bike during each physics step. It plays bike-specific rider animations
 * and runs punch, kick and weapon-swing attacks against a target. It also runs stunt tricks that
 * loop the middle of their clip and pay points over time, and tracks hit points with regeneration,
 * crash and recovery. Start reads the chosen bike, rider and weapon from the parent's
 * PlayerSkinManager, and RefreshAnims fills the clip-name fields and trick list that FixedUpdate
 * depends on. Points go to the ranking score and to the bonus bar. When the bar fills, the
 * overlay's bonus label switches to a gatling gun or flamethrower, which the unleash input fires
 * until bonusBarTimer runs out.
 */
using UnityEngine;
using System;

public class ACAttack : MonoBehaviour {

	/// <summary>
	/// Attack reach in world units. It is squared once per attacking step and compared with the
	/// squared distance to the target.
	/// </summary>
	public float	m_AttackDistance	= 3.0f;
	public int		m_AttackScore		= 10;
	/// <summary>
	/// Points paid when the struck enemy reports HasCrashed after the hit; otherwise m_AttackScore
	/// is paid.
	/// </summary>
	public int		m_CrashScore		= 50;
	/// <summary>
	/// Rate at which trickScore and reverseTrickScore grow. Each whole unit is paid as one
	/// AwardPoints(1): at 10 per second with a 0.02 s step, one point every five steps.
	/// </summary>
	public int		m_TrickScorePerSecond	= 10;
	public float	m_TurboPerSecond	= 0.5f;
	/// <summary>
	/// Threshold in km/h. CrashSound multiplies the parent rigidbody's velocity by 3.6 and plays
	/// the wreck clip only above this speed.
	/// </summary>
	public float	m_WreckVelocity		= 90.0f;
	/// <summary>
	/// Base playback speed of all six attack clips. Start multiplies it by 1 + offense/5, so
	/// offense 5 turns 2.0 into 4.0.
	/// </summary>
	public float	m_AttackSpeed		= 2.0f;
	/// <summary>
	/// Full health for regeneration and recovery. Start overwrites it with maxHitPoints, so the
	/// inspector value does not survive Start.
	/// </summary>
	public int		m_HitPoints			= 5;

	/// <summary>
	/// Normalized clip time, from 0 to 1, at which a playing punch counts as landing. Kicks and
	/// swings use their own fractions below.
	/// </summary>
	public float punchContactTime	= 0.5f;
	public float kickContactTime	= 0.6f;
	public float swingContactTime	= 0.5f;

	/// <summary>
	/// Minimum forward speed in km/h for the stunt input to start or cancel a trick.
	/// </summary>
	public float m_MinTrickSpeed		= 10.0f;

	public int	trickIncrement				= 2; 
	/// <summary>
	/// Base for the regeneration delay set in setHealth: (healthRegenTime - defense*0.4)*0.5. With
	/// 5 and defense 5 this gives 1.5 s per regenerated point.
	/// </summary>
	public float healthRegenTime		= 5.0f;

	/// <summary>
	/// Seconds of real time a trick may run before FixedUpdate cancels it. Start multiplies it by 1
	/// + stamina*0.5.
	/// </summary>
	public float maxStuntTime		= 10.0f;

	/// <summary>
	/// Spread of each bullet as a fraction of bulletSpeed. Each of the right and up axes gets a
	/// random offset of up to half this fraction either way.
	/// </summary>
	public float		bulletScatter		= 0.02f;

	/// <summary>
	/// Loop window per trick, in seconds into the clip. While the trick is held, playback jumps
	/// from the end time back to the start time so the rider holds the pose. Start turns each pair
	/// into a loop length.
	/// </summary>
	public float apeLoopStartTime	= 0.01f;
	public float apeLoopEndTime		= 0.01f;

	public float wheelieLoopStartTime	= 0.01f;
	public float wheelieLoopEndTime		= 0.01f;

	public float noHandcbrLoopStartTime = 0.01f;
	public float noHandcbrLoopEndTime	= 0.01f;

	/// <summary>
	/// Endo window used at run time. Start and RefreshAnims copy it from the per-bike endo pair
	/// that matches selectedBike.
	/// </summary>
	private float endoLoopStartTime		= 0.01f;
	private float endoLoopEndTime		= 5.0f;

	public float endoCBRLoopStartTime	= 0.01f;
	public float endoCBRLoopEndTime		= 5.0f;

	public float endoGSXLoopStartTime	= 0.01f;
	public float endoGSXLoopEndTime		= 5.0f;

	public float endoMUZLoopStartTime	= 0.01f;
	public float endoMUZLoopEndTime		= 5.0f;

	public float endoCHPLoopStartTime	= 0.01f;
	public float endoCHPLoopEndTime		= 5.0f;


	public float switchcbrLoopStartTime	= 0.01f;
	public float switchcbrLoopEndTime	= 0.01f;

	public float highchairLoopStartTime	= 0.01f;
	public float highchairLoopEndTime	= 0.01f;

	public float flamingoLoopStartTime	= 0.01f;
	public float flamingoLoopEndTime	= 0.01f;

	public float spreaderLoopStartTime	= 0.01f;
	public float spreaderLoopEndTime	= 0.01f;

	public float flamingocbrLoopStartTime	= 0.01f;
	public float flamingocbrLoopEndTime	= 0.01f;

	public float noHandLoopStartTime	= 0.01f;
	public float noHandLoopEndTime	= 0.01f;

	public float s5050LoopStartTime	= 0.01f;
	public float s5050LoopEndTime	= 0.01f;

	public float standUpLoopStartTime	= 0.01f;
	public float standUpLoopEndTime	= 0.01f;

	public float spreadergsxLoopStartTime	= 0.01f;
	public float spreadergsxLoopEndTime	= 0.01f;

	public float tankStandLoopStartTime	= 0.01f;
	public float tankStandLoopEndTime	= 0.01f;

	public float tankStandgsxLoopStartTime	= 0.01f;
	public float tankStandgsxLoopEndTime	= 0.01f;

	public float skiLoopStartTime	= 0.01f;
	public float skiLoopEndTime	= 0.01f;

	public float switchbackLoopStartTime	= 0.01f;
	public float switchbackLoopEndTime	= 0.01f;

	/// <summary>
	/// Loop lengths per trick. Start recomputes each one as end minus start, so these initial
	/// values matter only before Start runs.
	/// </summary>
	private float apeTime			= 0.02f;
	private float wheelieTime		= 0.05f;
	private float noHandcbrTime		= 0.05f;
	private float endoTime			= 0.05f;
	private float switchcbrTime		= 0.05f;
	private float highchairTime		= 0.05f;
	private float flamingoTime		= 0.05f;
	private float spreaderTime		= 0.02f;
	private float flamingocbrTime	= 0.02f;
	private float noHandTime		= 0.05f;
	private float s5050Time		= 0.05f;
	private float standUpTime		= 0.05f;
	private float spreadergsxTime		= 0.05f;
	private float tankStandTime		= 0.05f;
	private float tankStandgsxTime		= 0.05f;
	private float skiTime		= 0.05f;
	private float switchbackTime		= 0.02f;

    /// <summary>
    /// Trick name without the bike prefix, which selects the loop times in the trick switch.
    /// bike_trickAnim holds the prefixed clip name that is actually played.
    /// </summary>
    private string   trickAnim          = string.Empty;
	private string	 bike_trickAnim		= string.Empty;

	/// <summary>
	/// Seconds of bonus weapon fire granted when the bar fills. The bar shows bonusBarTimer divided
	/// by this value.
	/// </summary>
	public float	 bonusDuration	= 15.0f;

	/// <summary>
	/// Weapon objects for each hand. Start hides their renderers, and UpdateWeaponAnims shows them
	/// only while their Animation is playing.
	/// </summary>
	public Animation[]	leftWeaponAnimations;
	public string[]		leftWeaponRiderAnimations;
	public float[]		leftWeaponAttackMoments;

	public Animation[]	rightWeaponAnimations;
	public string[]		rightWeaponRiderAnimations;
	public float[]		rightWeaponAttackMoments;

	public Transform	m_AttackPosition;

	public GameObject	rearContactPatch;

	/// <summary>
	/// Unprefixed trick names per bike. RefreshAnims points tricks at one of these arrays, and each
	/// new trick picks a random entry.
	/// </summary>
	public string[]	tricksCBR;
	public string[]	tricksGSX;
	public string[]	tricksMUZ;
	public string[]	tricksCHP;
	private string[]	tricks;


	public AudioClip	m_TrickClip;
	public AudioClip	m_PunchClip;
	public AudioClip	m_KickClip;

	/// <summary>
	/// Clip arrays indexed by selectedRider, except m_SwingWeaponClip, which uses selectedWeapon -
	/// 1.
	/// </summary>
	public AudioClip[]	m_SwingWeaponClip;
	public AudioClip[]	m_CrashClip;
	public AudioClip[]	m_WreckClip;
	public AudioClip[]	m_Hit1Clip;
	public AudioClip[]	m_Hit2Clip;
	public AudioClip[]	m_FUClip;
	public AudioClip[]	m_HappyClip;
	public AudioClip[]	m_DisappointClip;
	public AudioClip[]	m_Wobble1Clip;
	public AudioClip[]	m_Wobble2Clip;
	public AudioClip[]	m_Wobble3Clip;
	public AudioClip[]	m_Wobble4Clip;
	/// <summary>
	/// Engine and tunnel clips indexed by selectedBike and copied into the parent's SoundController
	/// in Start.
	/// </summary>
	public AudioClip[]	engineD;
	public AudioClip[]	engineE;
	public AudioClip[]	engineF;
	public AudioClip[]	engineK;
	public AudioClip[]	engineL;
	public AudioClip[]	tunnelSounds;

	public AudioClip	nitroClip;
	public AudioClip	m_RespawnClip;
	public AudioClip	m_LandClip;
    public AudioClip m_AwardPointsClip;
	public AudioClip	m_MetalScratch;
	public AudioClip	m_FlameClip;

	//Bonus Stuff
	public bool			trickOverride;
	public bool			invincible			= false;
	/*
	 * When true, it allows for testing bonus mode to pass in less stunts
	 */ 
	public bool			testBonusMode		= false;
	public Vector3		nitroFlameOffset;

	public GameObject	flameThrowerFlame;
	public GameObject	nitroFlame;

	public Transform	gunBarrelTip;
	public GameObject	bulletPrefab;
	/// <summary>
	/// Bullet speed along the barrel tip's backward axis, before scatter is added.
	/// </summary>
	public float		bulletSpeed;
	public float		bulletLifeSpan;
	/// <summary>
	/// Seconds between gatling bullets. bulletDelayTimer counts down from this value.
	/// </summary>
	public float		bulletDelay;

	private float		bulletDelayTimer;
	/// <summary>
	/// Remaining bonus fire time. It counts down only while the weapon fires, and firing stops at
	/// zero.
	/// </summary>
	private float		bonusBarTimer		= 0.0f;
	//End Bonus

	private bool		m_bIsAttackingRight = false;
	private bool		m_bIsAttackingLeft	= false;
	/// <summary>
	/// True from stunt start until cancelTrick. It keeps CanTurn false and drives trick scoring and
	/// looping.
	/// </summary>
	private bool		m_bIsTricking		= false;
	
	/// <summary>
	/// Length and loop window of the current trick clip, plus a manual clock of how far the clip
	/// has played, advanced by clip speed times delta time.
	/// </summary>
	private float		m_fTrickLength		= 0.0f;
	private float		m_fTrickLoopStartTime	= 0.0f;
	private float		m_fTrickLoopLength	= 0.0f;
	private float		m_fTrickCurrentTime	= 0.0f;

	/// <summary>
	/// Set by Crash. FixedUpdate clears it after 0.2 s and moves on to m_bRecovering.
	/// </summary>
	public bool			m_bCrashed			= false;
	private bool		m_bRecovering		= false;

	ranking					m_Ranking		= null;
	Rigidbody				m_RigidBody		= null;

	/// <summary>
	/// Current hit points. Regeneration and recovery restore them up to m_HitPoints, and the health
	/// bar scales them against maxHitPoints.
	/// </summary>
	private int		m_iHitPoints	= 0;
	/// <summary>
	/// Set by OnHit. It keeps CanTurn false until the hit, wobble and gesture clips have stopped.
	/// </summary>
	private bool	m_bIsHit		= false;
	

	private float	m_fCrashTime	= 0.0f;

	public AudioSource		m_AudioSource			= null;
	public AudioSource		m_WeaponAudioSource		= null;
	/// <summary>
	/// Separate non-looping source for point chimes and metal scrapes, so they play without
	/// replacing the main source's clip.
	/// </summary>
	private AudioSource		m_AudioSourceNonLoop	= null;

	private pauseMenu			m_PauseMenu;
	private GTInput 			input;
	private HealthBarSlider		healthBar;
	private BonusBarSlider		bonusBar;

	private bool 	inNitro				= false;

	private int		selectedBike;
	private int		selectedRider;

	/// <summary>
	/// Set while an attack input is present. It is cleared once no attack clip and no named weapon
	/// animation is playing.
	/// </summary>
	private bool 	isAttacking				= false;
	/// <summary>
	/// Follows the unleash input each step.
	/// </summary>
	private bool 	unleashing				= false;
	private bool	isAttackingWithWeapon	= false;
	private bool	isAttackingWithWeaponRight = false;

	private float	nextWeaponAttackMoment	= 0.0f;

	/// <summary>
	/// Forward speed in km/h along the parent's local z axis. It is negative when the bike rolls
	/// backward.
	/// </summary>
	private float	speed = 0; 
	private bool	isActive;
	private bool	canSteer;
	private bool	canDrive;
	/// <summary>
	/// Countdown to the next regenerated point. Each setHealth call resets it.
	/// </summary>
	private float	curHealthRegenTime	= 0.0f;

	/// <summary>
	/// Fractional trick points not yet paid. reverseTrickScore does the same for the endo.
	/// </summary>
	private float	trickScore			= 0.0f;
	private float	reverseTrickScore	= 0.0f;

	private ACPlayer acPlayer		= null;

	/// <summary>
	/// Makes the mount clip decision happen once, on the first FixedUpdate.
	/// </summary>
	private bool	mountBikeAnimPlayed = false;
	private bool	isRespawned			= false;

	/// <summary>
	/// Set on respawn. It keeps IsInAir false until steering or driving is enabled.
	/// </summary>
	private bool	needTouchGround		= false;

	/// <summary>
	/// Start sets this to 3 + stamina/2 using integer division, so stamina 5 gives 5 hit points.
	/// </summary>
	private int		maxHitPoints		= 3;
	/// <summary>
	/// Hits the current trick can absorb without being cancelled. It is set from defense at trick
	/// start: defense 5 gives floor(2) = 2.
	/// </summary>
	private int		trickHitPoints		= 0;

	/// <summary>
	/// Trick deadline in Time.realtimeSinceStartup, so Time.timeScale does not stretch it.
	/// </summary>
	private float		trickEndTime	= 0.0f;

	private Animation	weaponAnim;
	private string		weaponAnimName;

	/// <summary>
	/// Seconds of invincibility left. FixedUpdate counts it down to zero.
	/// </summary>
	private float		invincibleTimer		= 0.0f;

	/// <summary>
	/// inAir and airHeight record the highest point reached during the current airborne stretch.
	/// </summary>
	private bool		inAir;
	private float		airHeight;

	private GameOverlayObject	gameOverlay;

	private ACPlayer	plrScript = null;

	private float		timeSinceGotHit	=0.0f;

	#region Animation

	/// <summary>
	/// Clip names prefixed with the bike code. RefreshAnims fills them before any of them is
	/// played.
	/// </summary>
	private string animString_mountBike;
	private string animString_punchLeft;
	private string animString_kickLeft;
	private string animString_swingLeft;
	private string animString_punchRight;
	private string animString_kickRight;
	private string animString_swingRight;
	private string animString_turnLeft;
	private string animString_turnRight;
	private string animString_stayLeft;
	private string animString_stayRight;
	private string animString_wobble;
	private string animString_wobble2;
	private string animString_idle;
	private string animString_driveLoop;
	private string animString_endo;
	private string animString_backwards;
	private string animString_getHit1;
	private string animString_getHit2;
	private string animString_fu;
	private string animString_happy;
	private string animString_disappointed;

	#endregion

	/// <summary>
	/// Index 0 means bare hands. Above 0, every attack becomes a weapon swing.
	/// </summary>
	private int		selectedWeapon;
	private PlayerSkinManager skinManager;

	public float	gatlingSpeed	= 100.0f;
	/// <summary>
	/// Seconds the bonus weapon keeps firing after unleash is pressed, even if it is released
	/// sooner.
	/// </summary>
	public float	minimumUnleashTime		= 1.0f;

	private Transform	gatlingBarrels;

	/// <summary>
	/// Seconds since unleash was pressed. Granting a bonus sets it to minimumUnleashTime so the
	/// weapon does not fire before the first press.
	/// </summary>
	private float		unleashTime				= 0.0f;
	
	void Start ()
	  {
		// Bullets pass through the player and waypoint layers, so they do not hit the rider's own
		// bike on leaving the barrel.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Projectiles"),LayerMask.NameToLayer("Player"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Projectiles"),LayerMask.NameToLayer("Waypoints"));

		// The first bullet waits one full delay.
		bulletDelayTimer			 = bulletDelay;

		// Bike, rider and weapon choices come from the parent's skin manager, which must exist
		// here.
		skinManager		= transform.parent.GetComponent<PlayerSkinManager>();
		selectedWeapon  = skinManager.GetPlayerWeaponIndex();
		selectedBike    = skinManager.GetBikeIndex();
		gatlingBarrels	= skinManager.bikeWeapon1[1].transform;

		// Must run before the attack speed setup below, which looks up clips by the names
		// RefreshAnims assigns.
		RefreshAnims();

		SoundController Sound	= transform.parent.gameObject.GetComponent<SoundController>();
		// Engine sound variants for the chosen bike. Indexing fails if an array is shorter than
		// the bike index.
		Sound.D					= engineD[selectedBike];
		Sound.E					= engineE[selectedBike];
		Sound.F					= engineF[selectedBike];
		Sound.K					= engineK[selectedBike];
		Sound.L					= engineL[selectedBike];
		Sound.tunnelSound		= tunnelSounds[selectedBike];
		
		// Pushes the newly assigned clips to the sound controller.
		Sound.UpdateAudio();

		maxHitPoints			= 3 + AllStatsManager.GetStamina() / 2;
		
		m_HitPoints			= maxHitPoints;

		// Example: with 10 s and stamina 2, a trick may last 10 * 2 = 20 s.
		maxStuntTime	   *= 1.0f + (AllStatsManager.GetStamina() * 0.50f);

		// Same per-bike endo choice as in RefreshAnims. It must come before endoTime is computed
		// below.
		if( selectedBike == 0 )
		{
			endoLoopEndTime 		= endoGSXLoopEndTime;
			endoLoopStartTime		= endoGSXLoopStartTime;
		}
		else if( selectedBike == 1 )
		{
			endoLoopEndTime 		= endoMUZLoopEndTime;
			endoLoopStartTime		= endoMUZLoopStartTime;
		}
		else if( selectedBike == 2 )
		{
			endoLoopEndTime 		= endoCBRLoopEndTime;
			endoLoopStartTime		= endoCBRLoopStartTime;
		}
		else if( selectedBike == 3 )
		{
			endoLoopEndTime 		= endoCHPLoopEndTime;
			endoLoopStartTime		= endoCHPLoopStartTime;
		}
		
		// Each loop length is the end minus the start of its pair. Start 0.01 and end 5.0 give an
		// endo loop of 4.99 s.
		apeTime			= apeLoopEndTime - apeLoopStartTime;
		wheelieTime		= wheelieLoopEndTime - wheelieLoopStartTime;
		noHandcbrTime	= noHandcbrLoopEndTime - noHandcbrLoopStartTime;
		endoTime		= endoLoopEndTime - endoLoopStartTime;
		switchcbrTime	= switchcbrLoopEndTime - switchcbrLoopStartTime;
		highchairTime	= highchairLoopEndTime - highchairLoopStartTime;
		flamingoTime	= flamingoLoopEndTime - flamingoLoopStartTime;
		spreaderTime	= spreaderLoopEndTime - spreaderLoopStartTime;
		flamingocbrTime	= flamingocbrLoopEndTime - flamingocbrLoopStartTime;
		noHandTime	= noHandLoopEndTime - noHandLoopStartTime;
		s5050Time	= s5050LoopEndTime - s5050LoopStartTime;
		standUpTime	= standUpLoopEndTime - standUpLoopStartTime;
		spreadergsxTime	= spreadergsxLoopEndTime - spreadergsxLoopStartTime;
		tankStandTime	= tankStandLoopEndTime - tankStandLoopStartTime;
		tankStandgsxTime	= tankStandgsxLoopEndTime - tankStandgsxLoopStartTime;
		skiTime	= skiLoopEndTime - skiLoopStartTime;
		switchbackTime	= switchbackLoopEndTime - switchbackLoopStartTime;

		// Offense speeds up every attack clip the bike has. Missing clips are skipped.
		if ( animation[animString_punchRight] ) animation[animString_punchRight].speed = m_AttackSpeed * (1+AllStatsManager.GetOffense()/5.0f);
		if ( animation[animString_kickRight] ) animation[animString_kickRight].speed   = m_AttackSpeed * (1+AllStatsManager.GetOffense()/5.0f);
		if ( animation[animString_swingRight] ) animation[animString_swingRight].speed = m_AttackSpeed * (1+AllStatsManager.GetOffense()/5.0f);
		
		if ( animation[animString_punchLeft] ) animation[animString_punchLeft].speed = m_AttackSpeed * (1+AllStatsManager.GetOffense()/5.0f);
		if ( animation[animString_kickLeft] ) animation[animString_kickLeft].speed = m_AttackSpeed * (1+AllStatsManager.GetOffense()/5.0f);
		if ( animation[animString_swingLeft] ) animation[animString_swingLeft].speed = m_AttackSpeed * (1+AllStatsManager.GetOffense()/5.0f);

		// Scene-wide lookups. bonusBar and input are used immediately, so both must exist in the
		// scene.
		gameOverlay = FindObjectOfType( typeof( GameOverlayObject ) ) as GameOverlayObject;
		
		GameObject lc	= GameObject.FindWithTag("level control");
	    GameObject pc	= GameObject.FindWithTag("player");

	    input		= FindObjectOfType( typeof( GTInput ) ) as GTInput;
	    healthBar	= FindObjectOfType( typeof( HealthBarSlider ) ) as HealthBarSlider;
	    bonusBar	= FindObjectOfType( typeof( BonusBarSlider ) ) as BonusBarSlider;

		bonusBar.ResetPoints();
		input.EnableUnleashTex(false);

		// Ranking and pause menu come from the level control object. AwardPoints and SetAirborne
		// depend on them.
		if( lc )
			m_Ranking = lc.GetComponentInChildren<ranking>();

		if( pc )
		{
			// Rigidbody of the tagged player, whose drag Crash and recovery change.
			m_RigidBody	= pc.GetComponentInChildren<Rigidbody>();
			acPlayer	= pc.GetComponentInChildren<ACPlayer>();
		}
		
		if( lc )
		{
			m_PauseMenu	= lc.GetComponent<pauseMenu>();
		}

		// Fills the health bar and starts the regeneration countdown.
		setHealth(m_HitPoints);

		// Added at run time so weapon sounds, the main clips and point chimes each have their own
		// source and do not cut each other off.
		m_WeaponAudioSource		= gameObject.AddComponent<AudioSource>();
		m_WeaponAudioSource.playOnAwake	= false;
		
		m_AudioSourceNonLoop	= gameObject.AddComponent<AudioSource>();
		m_AudioSourceNonLoop.playOnAwake = false;
		m_AudioSourceNonLoop.loop = false;

		//Hide weapons that aren't visible
		if( leftWeaponAnimations != null )
		  {
			foreach(Animation weapon in leftWeaponAnimations)
			  {
				Renderer[] rs = weapon.gameObject.GetComponentsInChildren< Renderer >();
				foreach(Renderer r in rs)
				 {
					r.enabled = false;
				 }
			  }
		  }

		if( rightWeaponAnimations != null )
		  {
			foreach(Animation weapon in rightWeaponAnimations)
			 {
				Renderer[] rs = weapon.gameObject.GetComponentsInChildren< Renderer >();

				foreach(Renderer r in rs)
				 {
					r.enabled = false;
				 }
			  }
		  }

		// Optional shader adjustment, run only if the component is present.
		ShaderForQuality sfq = GetComponent<ShaderForQuality>();

		if( sfq )
		  {
			sfq.AdjustShaders();
		  }

	}

	/// <summary>
	/// Fetches skinManager itself so it also works when called before Start, as SetRespawned may
	/// do. Index 0 is GSX, 1 MUZ, 2 CBR and 3 CHP; any other index leaves the previous names and
	/// trick list in place.
	/// </summary>
	public void RefreshAnims()
	{
		if( skinManager == null )
		{
			skinManager = transform.parent.GetComponent<PlayerSkinManager>();
		}
		selectedRider = skinManager.GetRiderIndex();

		Debug.Log("SELECTED RIDER ISSSSSSSSS "+selectedRider);

		selectedWeapon  = skinManager.GetPlayerWeaponIndex();
		selectedBike    = skinManager.GetBikeIndex();
		if( selectedBike == 0 )
		{
			tricks = tricksGSX;
			animString_mountBike	="GSX_mountBike";
			animString_punchLeft	="GSX_punchLeft";
			animString_kickLeft		="GSX_kickLeft";
			animString_swingLeft	="GSX_swingLeft";
			animString_punchRight	="GSX_punchRight";
			animString_kickRight	="GSX_kickRight";
			animString_swingRight	="GSX_swingRight";
			animString_turnLeft		="GSX_turnLeft";
			animString_turnRight	="GSX_turnRight";
			animString_stayLeft		="GSX_stayLeft";
			animString_stayRight	="GSX_stayRight";
			animString_wobble		="GSX_wobble";
			animString_wobble2		="GSX_wobble2";
			animString_idle			="GSX_idle";
			animString_driveLoop	="GSX_driveLoop";
			animString_endo			="GSX_endo";
			animString_backwards	="GSX_backwards";
			animString_getHit1	="GSX_hit1";
			animString_getHit2	="GSX_hit2";
			animString_fu	="GSX_fu";
			animString_happy	="GSX_happy";
			animString_disappointed	="GSX_dissapointed";
		}

		if( selectedBike == 1 )
		{
			tricks = tricksMUZ;
			animString_mountBike	="MUZ_mountBike";
			animString_punchLeft	="MUZ_punchLeft";
			animString_kickLeft		="MUZ_kickLeft";
			animString_swingLeft	="MUZ_swingLeft";
			animString_punchRight	="MUZ_punchRight";
			animString_kickRight	="MUZ_kickRight";
			animString_swingRight	="MUZ_swingRight";
			animString_turnLeft		="MUZ_turnLeft";
			animString_turnRight	="MUZ_turnRight";
			animString_stayLeft		="MUZ_stayLeft";
			animString_stayRight	="MUZ_stayRight";
			animString_wobble		="MUZ_wobble";
			animString_wobble2		="MUZ_wobble2";
			animString_idle			="MUZ_idle";
			animString_driveLoop	="MUZ_driveLoop";
			animString_endo			="MUZ_endo";
			animString_backwards	="MUZ_backwards";
			animString_getHit1	="MUZ_hit1";
			animString_getHit2	="MUZ_hit2";
			animString_fu	="MUZ_fu";
			animString_happy	="MUZ_happy";
			animString_disappointed	="MUZ_dissapointed";
		}

		if( selectedBike == 2 )
		{
			tricks = tricksCBR;
			animString_mountBike	="CBR_mountBike";
			animString_punchLeft	="CBR_punchLeft";
			animString_kickLeft		="CBR_kickLeft";
			animString_swingLeft	="CBR_swingLeft";
			animString_punchRight	="CBR_punchRight";
			animString_kickRight	="CBR_kickRight";
			animString_swingRight	="CBR_swingRight";
			animString_turnLeft		="CBR_turnLeft";
			animString_turnRight	="CBR_turnRight";
			animString_stayLeft		="CBR_stayLeft";
			animString_stayRight	="CBR_stayRight";
			animString_wobble		="CBR_wobble";
			animString_wobble2		="CBR_wobble2";
			animString_idle			="CBR_idle";
			animString_driveLoop	="CBR_driveLoop";
			animString_endo			="CBR_endo";
			animString_backwards	="CBR_backwards";
			animString_getHit1	="CBR_hit1";
			animString_getHit2	="CBR_hit2";
			animString_fu	="CBR_fu";
			animString_happy	="CBR_happy";
			animString_disappointed	="CBR_dissapointed";
		}

		if( selectedBike == 3 )
		{
			tricks = tricksCHP;
			animString_mountBike	="CHP_mountBike";
			animString_punchLeft	="CHP_punchLeft";
			animString_kickLeft		="CHP_kickLeft";
			animString_swingLeft	="CHP_swingLeft";
			animString_punchRight	="CHP_punchRight";
			animString_kickRight	="CHP_kickRight";
			animString_swingRight	="CHP_swingRight";
			animString_turnLeft		="CHP_turnLeft";
			animString_turnRight	="CHP_turnRight";
			animString_stayLeft		="CHP_stayLeft";
			animString_stayRight	="CHP_stayRight";
			animString_wobble		="CHP_wobble";
			animString_wobble2		="CHP_wobble2";
			animString_idle			="CHP_idle";
			animString_driveLoop	="CHP_driveLoop";
			animString_endo			="CHP_endo";
			animString_backwards	="CHP_backwards";
			animString_getHit1	="CHP_hit1";
			animString_getHit2	="CHP_hit2";
			animString_fu	="CHP_fu";
			animString_happy	="CHP_happy";
			animString_disappointed	="CHP_dissapointed";
		}

		// Keeps the endo window in step with the bike chosen above. The loop lengths, however, are
		// recomputed only in Start.
		if( selectedBike == 0 )
		{
			endoLoopEndTime 		= endoGSXLoopEndTime;
			endoLoopStartTime		= endoGSXLoopStartTime;
		}
		else if( selectedBike == 1 )
		{
			endoLoopEndTime 		= endoMUZLoopEndTime;
			endoLoopStartTime		= endoMUZLoopStartTime;
		}
		else if( selectedBike == 2 )
		{
			endoLoopEndTime 		= endoCBRLoopEndTime;
			endoLoopStartTime		= endoCBRLoopStartTime;
		}
		else if( selectedBike == 3 )
		{
			endoLoopEndTime 		= endoCHPLoopEndTime;
			endoLoopStartTime		= endoCHPLoopStartTime;
		}
	}
	
	/// <summary>
	/// Each weapon's renderers are visible only while that weapon's Animation is playing. This is
	/// called when an attack has finished.
	/// </summary>
	public void UpdateWeaponAnims()
	{
		if( leftWeaponAnimations != null )
		{
			foreach( Animation weapon in leftWeaponAnimations )
			{
				Renderer[] rs = weapon.gameObject.GetComponentsInChildren< Renderer >();
				foreach(Renderer r in rs)
				 {
					r.enabled = weapon.isPlaying;
				 }
			}
		}
		
		if( rightWeaponAnimations != null )
		{
			foreach( Animation weapon in rightWeaponAnimations )
			{
				Renderer[] rs = weapon.gameObject.GetComponentsInChildren< Renderer >();

				foreach(Renderer r in rs)
				{
					r.enabled = weapon.isPlaying;
				}
			}
		}
	}

	/// <summary>
	/// Reports whether a weapon swing is under way, not whether the bonus bar weapon is active.
	/// </summary>
	public bool InBonusMode()
	{
		return isAttackingWithWeapon;
	}

	/// <summary>
	/// Cancels any trick, then plays one of two wobble clips (50% each) and one of four rider
	/// wobble voices (25% each).
	/// </summary>
	public void WobbleNow()
	{
		if( m_bIsTricking )
		{
			Debug.Log("cancel trick wobble");
			cancelTrick();
		}

		if( UnityEngine.Random.value >= 0.5f )
		{
			animation.CrossFade(animString_wobble);
		}
		else
		{
			animation.CrossFade(animString_wobble2);
		}

		float rand = UnityEngine.Random.value;

		if( rand < 0.25f )
		{
			m_AudioSource.clip	= m_Wobble1Clip[selectedRider];
		}
		else if( rand < 0.5f )
		{
			m_AudioSource.clip	= m_Wobble2Clip[selectedRider];
		}
		else if( rand < 0.75f )
		{
			m_AudioSource.clip	= m_Wobble3Clip[selectedRider];
		}
		else
		{
			m_AudioSource.clip	= m_Wobble4Clip[selectedRider];
		}

		if( m_AudioSource.clip )
		{
			m_AudioSource.Play();
		}
	}

	/// <summary>
	/// Called with the current airborne state. While airborne it raises airHeight to the highest y
	/// reached. On landing after a drop of more than 0.4 units, outside a trick and the countdown,
	/// it plays the wobble and the landing clip: a peak of 5.0 landing at 4.5 is a 0.5 drop, so it
	/// wobbles.
	/// </summary>
	public void SetAirborne(bool airborne)
	{
		if( airborne )
		{
			if( !inAir )
			{
				inAir		= true;
				airHeight	= transform.position.y;
			}

			if( transform.position.y > airHeight )
			{
				airHeight	= transform.position.y;
			}
		}
		else
		{
			inAir = false;

			if( airHeight - transform.position.y > 0.4f && !m_bIsTricking && !m_Ranking.IsDoingCountdown() )
			{
				animation.Play(animString_wobble);

				// The landing clip does not cut off the respawn clip while that clip is still
				// playing.
				if( m_AudioSource.clip != m_RespawnClip || !m_AudioSource.isPlaying )
				{
					playAudioClip(m_LandClip);
				}
			}
		}
	}

	/// <summary>
	/// Resets the time since the last hit before the invincibility check, so even ignored hits
	/// restart that timer.
	/// </summary>
	public void OnHit(bool blood)
	{
		if( transform.parent.name == "MyPlayer" || Constant.isMultiplayer == false )
		  {
			print("Hi-------------OnHit");
		  }
		timeSinceGotHit	= 0.0f;

		if( invincible || invincibleTimer > 0 )
			return;

		if( blood )
		{
			gameOverlay.ShowBloodSpatter(this.gameObject);
		}

		// The last hit point makes the player ragdoll, passing along what the ranking's decLives
		// returns.
		if( m_iHitPoints == 1 )
		{
			if( acPlayer )
			{
				acPlayer.Ragdoll(m_Ranking.decLives());
			}

			trickHitPoints = 0;
		}
		else
		{
			// With no trick hit points left, the trick is cancelled and a random hit clip and
			// voice play. Otherwise one absorbed hit is used up and the trick continues.
			if( trickHitPoints == 0 )
			{
				cancelTrick();
				float rand = UnityEngine.Random.value;
				if( rand < 0.5f )
				{
					animation.CrossFade(animString_getHit1);
					m_AudioSource.clip	= m_Hit1Clip[selectedRider];
				}
				else
				{
					animation.CrossFade(animString_getHit2);
					m_AudioSource.clip	= m_Hit2Clip[selectedRider];
				}
				if( m_AudioSource.clip )
				{
					m_AudioSource.Play();
				}

				if( m_AudioSource.clip )
				{
					m_AudioSource.Play();
				}
			}
			else
			{
				trickHitPoints--;
			}

			if( m_AudioSource.clip )
			{
				m_AudioSource.Play();
			}
		}

		m_bIsHit		= true;
		// Health is reduced here only outside multiplayer.
		if( !Constant.isMultiplayer ) setHealth(m_iHitPoints - 1);
	}

	/// <summary>
	/// Range(0, 4) yields integers 0 to 3, each with a one-in-four chance. 0 plays disappointed if
	/// a right enemy exists and fu if not, 1 plays happy, and 2 or 3 plays a wobble with a random
	/// wobble voice.
	/// </summary>
	public void PlayRandomGesture()
	{
		int rand = UnityEngine.Random.Range(0, 4);
		bool wobbled = false;
		
		if( rand < 1)
		  {
			if( acPlayer.rightEnemy != null )
			  {
				animation.CrossFade(animString_disappointed);
				m_AudioSource.clip	= m_DisappointClip[selectedRider];
			  }
			  else
			  {
			  	animation.CrossFade(animString_fu);
				m_AudioSource.clip	= m_FUClip[selectedRider];
			  }
		  }				
		else if( rand < 2)
		  {
			animation.CrossFade(animString_happy);
			m_AudioSource.clip	= m_HappyClip[selectedRider];
		  }
		else if( rand < 3)
		  {
			wobbled	= true;
			animation.CrossFade(animString_wobble);
		  }
		else
		  {
			wobbled	= true;
			animation.CrossFade(animString_wobble2);
		  }	

		if( wobbled )
		  {
			float rand2 = UnityEngine.Random.value;
								
			if( rand2 < 0.25f )
			  {				
				m_AudioSource.clip	= m_Wobble1Clip[selectedRider];
			  }
			else if( rand2 < 0.5f )
			  {
				m_AudioSource.clip	= m_Wobble2Clip[selectedRider];
			  }
			else if( rand2 < 0.75f )
			  {
				m_AudioSource.clip	= m_Wobble3Clip[selectedRider];
			  }
			else
			  {
				m_AudioSource.clip	= m_Wobble4Clip[selectedRider];
			  }
		  }

		if( m_AudioSource.clip )
		  {
			m_AudioSource.Play();
		  }
	}

	/// <summary>
	/// Does not stop the trick clip. It plays it at double speed so the play-once clip ends soon,
	/// and clearing m_bIsTricking stops FixedUpdate from looping it back.
	/// </summary>
	public void cancelTrick()
	  {
		trickHitPoints = 0;
		m_bIsTricking = false;
		if( animation.IsPlaying(bike_trickAnim) ) 
			animation[bike_trickAnim].speed = 2.0f;
	  }
	
	public void AddHealth(int health)
	  {
		setHealth(Mathf.Min(m_iHitPoints + 1, maxHitPoints));
	  }
	
	/// <summary>
	/// Stores the value as given, without clamping, updates the bar and restarts the regeneration
	/// countdown. Callers keep the value in range.
	/// </summary>
	public void setHealth(int health)
	  {
		m_iHitPoints = health;
		
		healthBar.SetHealth(m_iHitPoints, maxHitPoints);

		curHealthRegenTime = (healthRegenTime - AllStatsManager.GetDefense() * 0.4f)*0.5f;
	  }

	/// <summary>
	/// Setting the label to BONUS turns off the gatling and flamethrower branches in FixedUpdate.
	/// Drag 1.0 slows the bike until recovery sets it back to 0.1.
	/// </summary>
	public void Crash()
	  {
		//Reset Bonus File
		gameOverlay.bonusLabel.text		= "BONUS";
	
		gameOverlay.HideNitroVision();
		gameOverlay.HideBonusVision();
		gameOverlay.HideInvincibilityVision();
		gameOverlay.HideNitroFlame();

		m_AudioSource.Stop();

		m_bCrashed					= true;
		m_fCrashTime				= 0;
		m_RigidBody.drag			= 1.0f;
	  }
	
	public void CrashSound(bool isRagdoll)
	  {
		if( isRagdoll == false )
		  {
			// Compares squared speed in km/h with the squared threshold so no square root is
			// needed.
			if( (transform.parent.rigidbody.velocity * 3.6f).sqrMagnitude > 
				m_WreckVelocity*m_WreckVelocity )
			  {
				m_AudioSource.clip = m_WreckClip[selectedRider];
				Debug.Log("m_CRASH SOUND "+m_AudioSource.clip.name);
			  }
			else
			  {
				m_AudioSource.clip = m_CrashClip[selectedRider];
			  }
		  }
		else
		  {
			// Ragdoll crashes use the plain crash clip.
			m_AudioSource.clip	= m_CrashClip[selectedRider];
		  }

		if( m_AudioSource.clip )
		  {
			m_AudioSource.Play();
		  }
	  }
	/// <summary>
	/// Wreck voice of the selected rider, for other code to play.
	/// </summary>
	public AudioClip GetBodyCrashClip()
	{
		return m_WreckClip[selectedRider];
	}
	
	/// <summary>
	/// Refreshes clip names and starts the drive loop. isRespawned makes the next FixedUpdate play
	/// the respawn sound and skip the mount clip, and needTouchGround keeps IsInAir false until the
	/// bike can move.
	/// </summary>
	public void SetRespawned()
	  {
		RefreshAnims();
		animation.Play(animString_driveLoop);
		isRespawned			= true;
		needTouchGround 	= true;
	  }
	
	public void RespawnSound()
	  {
		if( m_RespawnClip )
		  {
			m_AudioSource.clip = m_RespawnClip;
			m_AudioSource.Play();
		  }
	  }

	/// <summary>
	/// True from Crash until recovery finishes.
	/// </summary>
	public bool HasCrashed()
	  {
		return m_bCrashed || m_bRecovering;
	  }

	public void MaxHeal()
	{
		setHealth(maxHitPoints);
	}

	/// <summary>
	/// Replaces any time remaining rather than adding to it.
	/// </summary>
	public void SetInvincible(float timer)
	{
		invincibleTimer = timer;
	}

	/// <summary>
	/// False during the post-respawn stretch, before steering or driving is enabled.
	/// </summary>
	public bool IsInAir()
	{
		return ( needTouchGround == false ) && inAir;
	}

	public bool IsInvicible()
	{
		return (invincibleTimer > 0.0f ) || invincible;
	}

	/// <summary>
	/// Order matters in this method. The mount and respawn steps run even while inactive. Next come
	/// the bonus weapon, invincibility, regeneration, speed and the hit state. During the crash and
	/// recovery phases the step ends early, skipping the attacks, tricks, unleash, trick looping
	/// and steering animations that follow.
	/// </summary>
	public void FixedUpdate ()
	{
		//Play the bikeMountAnim
		if( mountBikeAnimPlayed == false )
		  {
			// Respawned riders skip the mount clip because SetRespawned already started the drive
			// loop.
			if( isRespawned == false )
			  {
				animation.Play(animString_mountBike);
			  }
			mountBikeAnimPlayed = true;
		  }

		if( isRespawned )
		  {
			RespawnSound();
			isRespawned = false;
		  }

		// Nothing below runs until SetActive(true).
		if(!isActive)
			return;

		// Only riders whose parent is not named OpponentPlayer run the bonus weapon.
		if ( transform.parent.name != "OpponentPlayer" )
		{
			// Fires while unleash is held, and also while less than minimumUnleashTime has passed
			// since the press and bonus time remains.
			if( unleashing || ( unleashTime < minimumUnleashTime && bonusBarTimer > 0 ) )
			{
				bonusBarTimer -= Time.deltaTime;
				unleashTime += Time.deltaTime;

				bonusBar.SetBarPercentage( bonusBarTimer / bonusDuration );

				// The overlay label doubles as the bonus state: "GATLING GUN", "FLAMETHROWER", or
				// "BONUS" for no weapon.
				if( gameOverlay.bonusLabel.text == "GATLING GUN" )
				{
					bulletDelayTimer -= Time.deltaTime;

					// At most one bullet per step, so a delay shorter than the step does not raise
					// the fire rate.
					if( bulletDelayTimer <= 0 )
					{
						GameObject bullet	= ((GameObject) Instantiate(
							bulletPrefab, gunBarrelTip.position, transform.rotation));

						// Bullets travel along the negative forward axis of the barrel tip.
						bullet.rigidbody.velocity	= -1.0f * gunBarrelTip.forward * bulletSpeed;

						// Scatter example: speed 100, scatter 0.02 and a random value of 0.9 add
						// 100 * 0.4 * 0.02 = 0.8 along the barrel's right axis.
						bullet.rigidbody.velocity	+= gunBarrelTip.right * bulletSpeed * (UnityEngine.Random.value - 0.5f) * bulletScatter;
						bullet.rigidbody.velocity	+= gunBarrelTip.up * bulletSpeed * (UnityEngine.Random.value - 0.5f) * bulletScatter;
						
						Destroy( bullet, bulletLifeSpan);

						bulletDelayTimer			= bulletDelay;
					}
				}
				else if( gameOverlay.bonusLabel.text == "FLAMETHROWER" )
				{
					// The flame is activated and its sound started once. The else branch below
					// turns both off when firing stops.
					if( flameThrowerFlame.activeInHierarchy == false )
					{
						flameThrowerFlame.SetActive(true);
						playWeaponSound( m_FlameClip );
					}
				}	

				// Time is up, so the label returns to BONUS and the bar can fill again.
				if( bonusBarTimer <= 0 )
				{
					input.EnableUnleashTex(false);
					gameOverlay.bonusLabel.text		= "BONUS";
					unleashing = false;
				}
			}
			else
			{
				// When not firing, the flame is switched off and the weapon sound stopped each
				// step.
				if( flameThrowerFlame.activeInHierarchy )
				{
					flameThrowerFlame.SetActive(false);
				}
				stopWeaponSound();
			}
		}

		if( invincibleTimer > 0.0f )
	      {
			invincibleTimer -= Time.deltaTime;

			// Clamping to exactly zero makes the overlay hide once, on the step the timer runs
			// out.
			if( invincibleTimer < 0.0f )
			invincibleTimer = 0;

			if( invincibleTimer == 0 )
			 {
				gameOverlay.HideInvincibilityVision();
			 }
		  }	
		  
		// The first step with steering or driving allowed ends the post-respawn ground wait.
		if( ( canSteer || canDrive) )
		  {
			if( needTouchGround )
			  {
				needTouchGround = false;
			  }
		  }  

		// Regains one point each time the countdown expires. setHealth restarts the countdown, so
		// points keep coming at that interval until m_HitPoints is reached.
		if( m_iHitPoints < m_HitPoints )
		  {
			curHealthRegenTime -= Time.deltaTime;

			if( curHealthRegenTime <= 0 )
			  {
				setHealth(m_iHitPoints+1);
			  }
		  }
		
		// Forward part of the parent's velocity in m/s, then converted to km/h: 10 m/s becomes 36.
		speed = transform.parent.InverseTransformDirection(transform.parent.rigidbody.velocity).z;
		speed = speed * 3.6f;
		

		// Once none of these clips is playing, the hit flag clears after two seconds or when the
		// bike has a hit1 clip.
		if( m_bIsHit )
		  {
			timeSinceGotHit += Time.deltaTime;

			if( animation.IsPlaying(animString_wobble)==false &&
			    animation.IsPlaying(animString_wobble2)==false &&
			    animation.IsPlaying(animString_getHit1)==false &&
			    animation.IsPlaying(animString_getHit2)==false &&
			    animation.IsPlaying(animString_happy)==false &&
			    animation.IsPlaying(animString_disappointed)==false &&
			    animation.IsPlaying(animString_fu)==false )
			  {
				//Not playing a hit or wobble anymore

				if( timeSinceGotHit >= 2.0f || 
					animation[animString_getHit1]!=null )
				  {
					timeSinceGotHit = 0.0f;

					m_bIsHit		= false;
				  }
			  }
		  }

		// Near the end of a hit clip, a random gesture or wobble follows.
		if( ( animation.IsPlaying(animString_getHit1) && 
			animation[animString_getHit1].normalizedTime > 0.9f	)
		    ||
			( animation.IsPlaying(animString_getHit2) && 
			animation[animString_getHit2].normalizedTime > 0.9f	)
		   )
		{
			PlayRandomGesture();
		}
		
		if( m_bCrashed )
		  {
			// The crash phase lasts just over 0.2 s, and each step inside it ends here. After
			// that, recovery begins.
			if( m_fCrashTime > 0.2f )
			  {
				m_bCrashed = false;
				m_bRecovering = true;
				m_fCrashTime			= 0;
			  }
			else
			  {
				m_fCrashTime += Time.deltaTime;
				return;
			  }
		  }

		if( m_bRecovering )
		  {
			// Recovery ends on recover input or once the stand-up clip is not playing, restoring
			// drag and full health. While that clip plays, the step ends here.
			if( input.GetRecover() )
			  {
				Debug.Log("We are being recovered");
				m_bRecovering					= false;
				m_RigidBody.drag	= 0.1f;
				m_iHitPoints		= m_HitPoints;

				if( healthBar != null )
				{
					healthBar.SetHealth(m_iHitPoints, maxHitPoints);
				}
			  }
			else if( !animation.IsPlaying("drive-crash-standup") )
			  {
				//Done standing up
				m_bRecovering					= false;
				m_RigidBody.drag	= 0.1f;
				m_iHitPoints		= m_HitPoints;
				healthBar.SetHealth(m_iHitPoints, maxHitPoints);
			  }
			else
			  {
				//Play Crash stand up
				return;
			  }
		  }

		// Cached on first use. The parent must carry an ACPlayer.
		if( plrScript == null ) plrScript	= transform.parent.GetComponent<ACPlayer>();

		// Ends the trick once real time passes the deadline set when it started.
		if( m_bIsTricking && Time.realtimeSinceStartup > trickEndTime )
		{
			cancelTrick();
		}

		// The sign of GetAttack picks the side (negative left, positive right), and its size picks
		// the move (1 punch, 2 kick). A selected weapon turns either into a swing.
		if( plrScript.GetAttack() != 0 )
		  {
			isAttacking						= true;
			// Squared distances avoid square roots. A missing enemy leaves infinity, so the reach
			// test below fails for that side.
			float attackDistanceSquared	= Mathf.Pow(m_AttackDistance, 2);
			float rsqd						= float.PositiveInfinity;
			float lsqd						= float.PositiveInfinity;
            float targetDistanceSqd			= 0.0f;
			bool rightSide					= false;
			GameObject targetGameObj		= plrScript.GetAttackTarget();
											
			if( plrScript.leftEnemy )
			  {
				lsqd = (plrScript.leftEnemy.transform.position - transform.position).sqrMagnitude;
			  }

			if( plrScript.rightEnemy )
			  {
				rsqd = (plrScript.rightEnemy.transform.position - transform.position).sqrMagnitude;
			  }

			if( plrScript.GetAttack() < 0 )
			  {
				//Attack Left
				targetDistanceSqd = lsqd;
				rightSide = false;
			  }
			else
			  { 
				//Attack Right
                targetDistanceSqd = rsqd;
				rightSide = true;
              }

            // A new attack starts only when no attack clip is playing. Otherwise a held input
            // waits for the current clip to reach contact.
            if(	   animation.IsPlaying(animString_punchLeft)==false &&
			       animation.IsPlaying(animString_kickLeft)==false &&
				   animation.IsPlaying(animString_swingLeft)==false &&
			       animation.IsPlaying(animString_punchRight)==false &&
			       animation.IsPlaying(animString_kickRight)==false &&
				   animation.IsPlaying(animString_swingRight)==false )
              {
				if( rightSide )
				  {
				  	//Swing
					if( selectedWeapon > 0 )
					  {
						isAttackingWithWeapon = true;
						animation.CrossFade(animString_swingRight);
						// Weapon index 1 uses the first swing clip.
						m_AudioSource.clip = m_SwingWeaponClip[selectedWeapon-1];
					  }
					//PUNCH
					else if( plrScript.GetAttack() == 1 )
					  {
						animation.CrossFade(animString_punchRight);
						m_AudioSource.clip = m_PunchClip;
					  }
					//Kick
					else if( plrScript.GetAttack() == 2 )
					  {
						animation.CrossFade(animString_kickRight);
						m_AudioSource.clip = m_KickClip;
					  }
				  }
				else
				  {
					//Swing
					if( selectedWeapon > 0 )
					  {
						isAttackingWithWeapon = true;
						animation.CrossFade(animString_swingLeft);
				  		m_AudioSource.clip = m_SwingWeaponClip[selectedWeapon-1];
					  }
					//PUNCH
					else if( plrScript.GetAttack() == -1 )
					  {
						animation.CrossFade(animString_punchLeft);
						m_AudioSource.clip = m_PunchClip;
					  }
					//Kick
					else if( plrScript.GetAttack() == -2 )
					  {
						animation.CrossFade(animString_kickLeft);
						m_AudioSource.clip = m_KickClip;
					  }
				  }

				if( m_AudioSource.clip )
				  {
					m_AudioSource.Play();
				  }
			  }

			// Contact happens once a playing attack clip passes its contact fraction, for example
			// 0.5 of a punch.
			if( ( animation.IsPlaying(animString_punchLeft)  && 
					animation[animString_punchLeft].normalizedTime >= punchContactTime
			    ) || 
			    ( animation.IsPlaying(animString_punchRight) && 
					animation[animString_punchRight].normalizedTime >= punchContactTime
			    ) ||
				( animation.IsPlaying(animString_kickRight)  && 
					animation[animString_kickRight].normalizedTime >= kickContactTime
			    ) || 
			    ( animation.IsPlaying(animString_kickLeft)   && 
					animation[animString_kickLeft].normalizedTime >= kickContactTime
			    )||
				( animation.IsPlaying(animString_swingRight)  && 
					animation[animString_swingRight].normalizedTime >= swingContactTime
			    ) || 
			    ( animation.IsPlaying(animString_swingLeft)   && 
					animation[animString_swingLeft].normalizedTime >= swingContactTime
			    )
			   )
			  {				
                // Hits only when the distance to the nearest enemy on the chosen side is within
                // reach. The object hit is the one GetAttackTarget returns.
                if( targetDistanceSqd < attackDistanceSquared )
				  {
					ACEnemy enemy = targetGameObj.GetComponentInChildren<ACEnemy>();
					enemy.OnHit(false);
						
					// A weapon hit also calls OnHit with blood, and only the first contact of the
					// swing does so.
					if( isAttackingWithWeapon )
					{
						isAttackingWithWeapon = false;
						enemy.OnHit(true);
					}

					// The impact sound depends on the side: kick clip for right, punch clip for
					// left, whatever the move.
					if( rightSide )
					  {
						m_AudioSource.clip = m_KickClip;
					  }
					else
					  {
						m_AudioSource.clip = m_PunchClip;
					  }
					
					m_AudioSource.Play();

					// Pays the crash bonus if the hit left the enemy crashed.
					if( enemy.HasCrashed() )
					  {
						AwardPoints(m_CrashScore);
					  }
					else
					  {
						AwardPoints(m_AttackScore);
					  }
				  }
				
				// Riders under OpponentPlayer hit the target's ACAttack directly, without the
				// reach test.
				if ( transform.parent.name == "OpponentPlayer" )
				{
					ACAttack enemyAttack = targetGameObj.GetComponentInChildren<ACAttack>();
					enemyAttack.OnHit(false);
					if( rightSide )
					  {
						m_AudioSource.clip = m_KickClip;
					  }
					else
					  {
						m_AudioSource.clip = m_PunchClip;
					  }
					
					m_AudioSource.Play();
					
					if( enemyAttack.HasCrashed() )
					  {
						AwardPoints(m_CrashScore);
					  }
					else
					  {
						AwardPoints(m_AttackScore);
					  }
				}
				
				// Contact consumes the attack input whether or not it connected. cancelTrick below
				// runs on every step an attack input is present.
				plrScript.SetAttackFinished();
			  }

			cancelTrick();
		  }
		
		//Switch tracks back to drive animation if it's not playing anything
		if( isAttacking &&
			animation.IsPlaying(animString_punchLeft)==false &&
			animation.IsPlaying(animString_kickLeft)==false &&
			animation.IsPlaying(animString_swingLeft)==false &&
		    animation.IsPlaying(animString_punchRight)==false &&
		    animation.IsPlaying(animString_kickRight)==false &&
			animation.IsPlaying(animString_swingRight)==false)
		  {
			if( weaponAnimName == null || 
				weaponAnimName == string.Empty || 
				animation.IsPlaying(weaponAnimName) == false )
			{
				isAttacking						= false;
				isAttackingWithWeapon			= false;
				UpdateWeaponAnims();
			}
		  }

		int halfScreenHeight = (int)(Screen.height * 0.75f * 2); 

		//padding between the buttons
		int verticalPaddingBetweenButtons = 50;
		int sizePerTrick = (halfScreenHeight - verticalPaddingBetweenButtons)/tricks.Length;

		// Stunt input counts only above m_MinTrickSpeed. Pressing again during a trick cancels it.
		bool stuntPressed				= input.GetStunt() && speed > m_MinTrickSpeed;

		if( stuntPressed )
		  {
			if( !m_bIsTricking )
			  {
				m_bIsTricking = true;
                // Example: with maxStuntTime at 20, the trick ends 20 s of real time later unless
                // cancelled first.
                trickEndTime  = Time.realtimeSinceStartup + maxStuntTime;
				trickHitPoints = Mathf.FloorToInt( AllStatsManager.GetDefense()/2.5f );

				trickScore = 0;				
				// An empty trick list keeps the previous trickAnim and bike_trickAnim.
				if( tricks.Length > 0 )
				  {
					int animIndex = UnityEngine.Random.Range(0, tricks.Length);
						
					trickAnim = tricks[animIndex];
						
					// Prefixes match the RefreshAnims naming, where 0 is GSX, 1 MUZ, 2 CBR and 3
					// CHP.
					if( selectedBike == 0 )
					{
						bike_trickAnim = "GSX_"+trickAnim;
					}
					if( selectedBike == 1 )
					{
						bike_trickAnim = "MUZ_"+trickAnim;
					}
					if( selectedBike == 2 )
					{
						bike_trickAnim = "CBR_"+trickAnim;
					}
					if( selectedBike == 3 )
					{
						bike_trickAnim = "CHP_"+trickAnim;
					}
				  }
					
				m_AudioSource.clip = m_TrickClip;
				m_AudioSource.Play();
			  }
			else
			  {
				Debug.Log("!!!CANCEL THAT TRICK!!!!");
				cancelTrick();
			  }
		  }


		//Play Trick
		if( animation.IsPlaying(animString_endo) )
		  {
			if( unleashing )
			{
				animation.CrossFade(animString_driveLoop);
			}

			trickAnim = "endo";
			if( selectedBike == 0 )
			{
				bike_trickAnim = "GSX_"+trickAnim;
			}
			if( selectedBike == 1 )
			{
				bike_trickAnim = "MUZ_"+trickAnim;
			}
			if( selectedBike == 2 )
			{
				bike_trickAnim = "CBR_"+trickAnim;
			}
			if( selectedBike == 3 )
			{
				bike_trickAnim = "CHP_"+trickAnim;
			}
			m_fTrickLoopStartTime = endoLoopStartTime;		
			m_fTrickLoopLength = endoTime;

			// Once more than one point has built up, it is paid only after the first 10% of the
			// clip, but the counter drops by one either way.
			reverseTrickScore += m_TrickScorePerSecond * Time.deltaTime;
			if( reverseTrickScore > 1 )
			  {
				if( animation[animString_endo].normalizedTime > 0.1f )
				  {
					AwardPoints(1);
					playAudioClipNonLoop(m_AwardPointsClip);

					int pointsPerStep	= 1;

					if( testBonusMode )
					{
						// Test mode feeds the bar 100 points per award so the bonus arrives
						// quickly.
						pointsPerStep	= 100;
					}

					// The bar fills only while no weapon is active. When AddPoints returns true,
					// the bike weapon index picks the weapon: 1 for gatling, 2 for flamethrower.
					// Any other index leaves the label at BONUS.
					if( gameOverlay.bonusLabel.text == "BONUS" && 
						bonusBar.AddPoints(1*pointsPerStep) )
						{
							if( skinManager.GetBikeWeaponIndex() == 1 )
							{
								cancelTrick();

								gameOverlay.bonusLabel.text		= "GATLING GUN";

								input.EnableUnleashTex(true);
								// Full bonus time. unleashTime is set to the minimum so the weapon
								// waits for an unleash press.
								bonusBarTimer	= bonusDuration;
								unleashTime			= minimumUnleashTime;
							}
							else if( skinManager.GetBikeWeaponIndex() == 2 )
							{
								cancelTrick();

								gameOverlay.bonusLabel.text		= "FLAMETHROWER";

								input.EnableUnleashTex(true);
								bonusBarTimer	= bonusDuration;
								unleashTime			= minimumUnleashTime;
							}
						}
				  }
				reverseTrickScore--;
			  }
		  }
		else
		  {
			reverseTrickScore = 0;
		  }

		// unleashTime restarts only on the step the press begins, not while it is held.
		if( input.GetWeaponUnleash() )
		{
			if( !unleashing )
				unleashTime			= 0.0f;

			unleashing			= true;
		}
		else
		{
			unleashing			= false;
		}

		// Same scoring and bonus rules as the endo, paid while a trick is active.
		if( m_bIsTricking )
		  {
			trickScore += m_TrickScorePerSecond * Time.deltaTime;
			if( trickScore > 1 )
			  {
                AwardPoints(1);
				playAudioClipNonLoop(m_AwardPointsClip);

				int pointsPerStep	= 1;

				if( testBonusMode )
				{
					pointsPerStep	= 100;
				}

				if( gameOverlay.bonusLabel.text == "BONUS" && 
					bonusBar.AddPoints(1*pointsPerStep) )
				{
					if( skinManager.GetBikeWeaponIndex() == 1 )
					{
						cancelTrick();

						gameOverlay.bonusLabel.text		= "GATLING GUN";

						input.EnableUnleashTex(true);
						bonusBarTimer	= bonusDuration;
						unleashTime			= minimumUnleashTime;
					}
					else if( skinManager.GetBikeWeaponIndex() == 2 )
					{
						cancelTrick();

						gameOverlay.bonusLabel.text		= "FLAMETHROWER";

						input.EnableUnleashTex(true);
						bonusBarTimer	= bonusDuration;
						unleashTime			= minimumUnleashTime;
					}

				}
                trickScore--;
			  }

			// When the trick clip is not playing, as on a trick's first step, it restarts from the
			// beginning at speed 1 and plays once. Its loop window is then chosen by trick name.
			if( animation.IsPlaying(bike_trickAnim)==false )
			  {
				m_fTrickCurrentTime = 0.0f;
				// Fallback length when the clip is missing, so the clamps below still have a
				// bound.
				m_fTrickLength = 10.0f;
				if ( animation[bike_trickAnim] )
				  {
					animation[bike_trickAnim].speed = 1.0f;
					animation[bike_trickAnim].wrapMode = WrapMode.Once;

					
					m_fTrickCurrentTime = 0.0f;
					animation.CrossFade(bike_trickAnim);
				    m_fTrickLength = animation[bike_trickAnim].length;

					switch(trickAnim)
					{
						case "wheelie"		:	m_fTrickLoopStartTime	= wheelieLoopStartTime;m_fTrickLoopLength = wheelieTime;break;
						case "ape"			:	m_fTrickLoopStartTime	= apeLoopStartTime;m_fTrickLoopLength = apeTime;break;
						case "noHandcbr"	:	m_fTrickLoopStartTime = noHandcbrLoopStartTime;m_fTrickLoopLength = noHandcbrTime;break;
						case "ski"			:	m_fTrickLoopStartTime = skiLoopStartTime;m_fTrickLoopLength = skiTime;break;
						case "highchair"	:	m_fTrickLoopStartTime = highchairLoopStartTime;m_fTrickLoopLength = highchairTime;break;
						case "flamingo"		:	m_fTrickLoopStartTime = flamingoLoopStartTime;m_fTrickLoopLength = flamingoTime;break;
						case "spreader"		:	m_fTrickLoopStartTime = spreaderLoopStartTime;m_fTrickLoopLength = spreaderTime;break;
						case "flamingocbr"	:	m_fTrickLoopStartTime = flamingocbrLoopStartTime;m_fTrickLoopLength = flamingocbrTime;break;
						case "switchcbr"	:	m_fTrickLoopStartTime = switchcbrLoopStartTime;m_fTrickLoopLength = switchcbrTime;break;	
						case "s5050"		:	m_fTrickLoopStartTime = s5050LoopStartTime;m_fTrickLoopLength = s5050Time;break;
						case "standUp"		:	m_fTrickLoopStartTime = standUpLoopStartTime;m_fTrickLoopLength = standUpTime;break;
						case "spreadergsx"	:	m_fTrickLoopStartTime = spreadergsxLoopStartTime;m_fTrickLoopLength = spreadergsxTime;break;
						case "tankStand"	:	m_fTrickLoopStartTime = tankStandLoopStartTime;m_fTrickLoopLength = tankStandTime;break;
						case "tankStandgsx"	:	m_fTrickLoopStartTime = tankStandgsxLoopStartTime;m_fTrickLoopLength = tankStandgsxTime;break;
						case "switchback"	:	m_fTrickLoopStartTime = switchbackLoopStartTime;m_fTrickLoopLength = switchbackTime;break;
						case "endo"			:	m_fTrickLoopStartTime = endoLoopStartTime;m_fTrickLoopLength = endoTime;break;
						case "noHand"			:	m_fTrickLoopStartTime = noHandLoopStartTime;m_fTrickLoopLength = noHandTime;break;	
						default				:	m_fTrickLoopStartTime = 0.01f;m_fTrickLoopLength = 0.05f;break;
					}
				  }

				// Fits the loop window inside the clip. Example: length 2, start 1.8 and loop 0.5
				// move the start to 1.5.
				if( m_fTrickLoopLength > m_fTrickLength )
				{
					m_fTrickLoopLength = m_fTrickLength;
				}
				if( (m_fTrickLoopStartTime + m_fTrickLoopLength) > m_fTrickLength )
				{
					m_fTrickLoopStartTime = m_fTrickLength - m_fTrickLoopLength;
				}
			  }
			else
			  {
				// The manual clock follows the clip speed. When it reaches the loop end, both the
				// clip and the clock jump back to the loop start, holding the middle pose until
				// cancelTrick lets the clip finish.
				m_fTrickCurrentTime = Mathf.Clamp(m_fTrickCurrentTime + (animation[bike_trickAnim].speed * Time.deltaTime),0.0f,m_fTrickLength);
					  
				if(m_fTrickCurrentTime >= m_fTrickLoopStartTime + m_fTrickLoopLength)
				  {
					
				  	animation[bike_trickAnim].time = m_fTrickLoopStartTime;
					m_fTrickCurrentTime = m_fTrickLoopStartTime;
				  } 
			  }
		  }

		// Steering animations play only while CanTurn holds, meaning no attack, trick or hit
		// state.
		if( CanTurn() )
		  {
			float inputH = input.GetHorizontal();
			float inputV = input.GetVertical();

			// Remote riders use the values passed to SetOnlineInputValue instead of local input.
			if( !isLocalPlayer )
			{
				inputH	= OnlineSteer;
				inputV	= OnlineThrottle;
			}

			// Negative vertical input while moving forward starts or holds the endo, looping its
			// window. Unleashing shows the drive loop instead.
			if( inputV < 0 && canSteer )
			  {
				CancelActions();
				if( speed > 0 && animation.GetClip(animString_endo) != null )
				  {
					if( animation.IsPlaying(animString_endo)==false )
					  {
						animation[animString_endo].speed = 1;
						m_fTrickCurrentTime = 0;
						if( !unleashing )
						{
							animation.CrossFade(animString_endo);
						}
						else
						{
							animation.CrossFade(animString_driveLoop);
						}
						m_fTrickLoopStartTime = endoLoopStartTime;		
						m_fTrickLoopLength = endoTime;
					  }
					else
					  {
						m_fTrickCurrentTime = Mathf.Clamp(m_fTrickCurrentTime + (animation[bike_trickAnim].speed * Time.deltaTime),0.0f,m_fTrickLength);
					  
						if(animation[bike_trickAnim].time >= m_fTrickLoopStartTime + m_fTrickLoopLength)
						  {
							Debug.Log("START OVER ENDO FROM "+(m_fTrickLoopStartTime+m_fTrickLoopLength)+" TO "+m_fTrickLoopStartTime);
						  	animation[bike_trickAnim].time = m_fTrickLoopStartTime;
							m_fTrickCurrentTime = m_fTrickLoopStartTime;
						  } 
					  }
				  }
				else
				  {
					// Reversing, or a bike without an endo clip, ends any trick and leaves the
					// endo.
					cancelTrick();
					if( animation.IsPlaying(animString_endo) )
					{
						animation.CrossFade(animString_driveLoop);
					}
				  }
			  } 
			else if( inputH < -0.1f && canSteer )
			  {
				//Play left turn
				CancelActions();
				// The turn clip works as a pose: frozen at speed 0 with normalizedTime set to the
				// stick deflection, so -0.4 holds the pose 40% through turnLeft. A deflection of
				// 0.99 or more switches to the held stay clip.
				if( animation[animString_turnLeft] )	animation[animString_turnLeft].normalizedTime = -inputH;
				if( animation[animString_turnLeft] )	animation[animString_turnLeft].speed = 0;
				
				if( -inputH >= 0.99f )
				  {
					animation.CrossFade(animString_stayLeft);
				  }
				else if(animation.IsPlaying(animString_turnRight) == false && animation.IsPlaying(animString_driveLoop) == false)
				  {
					animation.CrossFade(animString_turnLeft);
				  }
				else if(animation.IsPlaying(animString_turnLeft) == false)
				  {
					animation.Play(animString_turnLeft);
				  }
			  }
			else if( inputH > 0.1f && canSteer )
			  {
				//Play right turn
				CancelActions();
				if( animation[animString_turnRight] )	animation[animString_turnRight].normalizedTime = inputH;
				if( animation[animString_turnRight] )	animation[animString_turnRight].speed = 0;
				
				if( inputH >= 0.99f )
				  {
					animation.CrossFade(animString_stayRight);
				  }
				else if(animation.IsPlaying(animString_turnLeft) == false && animation.IsPlaying(animString_driveLoop) == false)
				  {
					animation.CrossFade(animString_turnRight);
				  }
				else if(animation.IsPlaying(animString_turnRight) == false)
				  {
					animation.Play(animString_turnRight);
				  }
			  }
			else if( !InAction() )
			  {
				//Not doing any trick and drive loop isn't playing
				//Start drive loop
				if( animation.IsPlaying(animString_turnLeft)==false && 
					animation.IsPlaying(animString_turnRight)==false)
				  {
					animation.CrossFade(animString_driveLoop);
					
				  }
				else if(animation.IsPlaying(animString_driveLoop) == false)
				  {
					animation.CrossFade(animString_driveLoop);
				  }
			  }
		  }
		else if( !InAction() )
		  {
			//Not doing any trick and drive loop isn't playing
			//Start drive loop
			if( animation.IsPlaying(animString_turnLeft)==false && 
				animation.IsPlaying(animString_turnRight)==false)
			  {
				animation.CrossFade(animString_driveLoop);
				
			  }
			else if(animation.IsPlaying(animString_driveLoop) == false)
			  {
				animation.CrossFade(animString_driveLoop);
			  }
		  }
		
	}

	/// <summary>
	/// Remote steering and throttle, read only when isLocalPlayer is false.
	/// </summary>
	private float OnlineSteer;
	private float OnlineThrottle;

	public void SetOnlineInputValue(float steer, float throttle){
		OnlineSteer = steer;
		OnlineThrottle = throttle;
	}
	
	/// <summary>
	/// Clears every attack flag and any trick so that CanTurn and InAction see the rider as free.
	/// Steering input calls it before playing turn animations.
	/// </summary>
	public void CancelActions()
	{
		m_bIsAttackingRight		= false;
		m_bIsAttackingLeft		= false;
		isAttacking				= false;
		isAttackingWithWeapon	= false;
		cancelTrick();
	}

	/// <summary>
	/// True while any action flag is set or a mount, hit, wobble or gesture clip plays. It keeps
	/// the drive loop from replacing those clips.
	/// </summary>
	public bool InAction()
	{
		return isAttacking ||
			   isAttackingWithWeapon ||
			   m_bIsAttackingRight || 
			   m_bIsAttackingLeft || 
			   m_bIsTricking ||
			   animation.IsPlaying(animString_mountBike) ||
			   animation.IsPlaying(animString_getHit1) ||
			   animation.IsPlaying(animString_wobble) ||
			   animation.IsPlaying(animString_getHit2) ||
			   animation.IsPlaying(animString_wobble2) ||
			   animation.IsPlaying(animString_happy) ||
			   animation.IsPlaying(animString_disappointed) ||
			   animation.IsPlaying(animString_fu);
	}

	public float GetCrashTime() {
		return m_fCrashTime;
	}
	
	public bool CanTurn()
	  {
		// Also false while m_bIsHit is set, so steering poses wait until hit reactions end.
		return isAttacking==false && 
			   isAttackingWithWeapon==false &&
			   m_bIsAttackingRight==false && 
			   m_bIsAttackingLeft==false && 
			   m_bIsTricking==false && 
			   m_bIsHit==false;
	  }
	
	public bool IsTurning()
	  {
		// Reads Unity's Horizontal axis directly, not GTInput or online input.
		return !(Input.GetAxis("Horizontal") == 0);
	  }	

	public bool IsTricking()
	  {
		return m_bIsTricking;
	  }
	/// <summary>
	/// Points are dropped once the pause menu reports game over.
	/// </summary>
	public void AwardPoints(int iPoints)
	  {
		if( m_PauseMenu.IsGameOver() == false )
		  {
		        m_Ranking.playerScore += iPoints;
		  }
	  }
	
	public void ScrapeMetal()
	{
		playAudioClipNonLoop(m_MetalScratch);
	}

	/// <summary>
	/// Turning nitro on shows the overlay, plays the nitro clip on the main source and shows the
	/// flame. Turning it off hides them.
	/// </summary>
	public void SetInNitro( bool b )
	{
		inNitro = b;

		if( inNitro )
		  {
			gameOverlay.ShowNitroVision();
			m_AudioSource.clip	= nitroClip;
			m_AudioSource.Play();
			nitroFlame.SetActive(true);
		  }
		else
		  {
			gameOverlay.HideNitroVision();
			gameOverlay.HideNitroFlame();
			nitroFlame.SetActive(false);
		  }
	}

	/**
	 * Plays audio clip to audiSource of this GameObject
	 */ 
	 
	public void playAudioClip(AudioClip clip)
	  {
		// Replaces whatever the main source is playing. A null clip or missing source does
		// nothing.
		if( clip != null && m_AudioSource != null )
		  {
			m_AudioSource.clip = clip;
			m_AudioSource.Play();
		  }
	  }

	public void playWeaponSound( AudioClip clip )
	{
		if( clip != null && m_WeaponAudioSource != null )
		{
			m_WeaponAudioSource.clip = clip;
			m_WeaponAudioSource.Play();
		}
	}

	public void stopWeaponSound()
	{
		if( m_WeaponAudioSource != null )
		{
			m_WeaponAudioSource.Stop();
		}
	}

	/// <summary>
	/// Uses the separate non-looping source, so chimes do not replace the main clip.
	/// </summary>
	public void playAudioClipNonLoop(AudioClip clip)
	  {
		if( clip != null && m_AudioSourceNonLoop != null )
		  {
			m_AudioSourceNonLoop.clip = clip;
			m_AudioSourceNonLoop.Play();
		  }
	  }

	/// <summary>
	/// Gates everything in FixedUpdate after the mount and respawn steps.
	/// </summary>
	public void SetActive(bool b)
	  {
		isActive = b;
	  }

	public void SetCanSteer(bool b)
	{
		canSteer = b;
	}

	public void SetCanDrive(bool b)
	{
		canDrive = b;
	}

	/// <summary>
	/// Stops the main source whatever clip it is playing.
	/// </summary>
	public void StopTrickAudio()
	  {
		m_AudioSource.Stop();
	  }
	
	/// <summary>
	/// Defaults to local input. Set to false to use the online steering and throttle values.
	/// </summary>
	private bool isLocalPlayer = true;
	public void SetToLocalPlayer(bool flag){
		isLocalPlayer = flag;
	}
	
}
