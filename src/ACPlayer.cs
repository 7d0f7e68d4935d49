/*
 * Controls one rider on a bike. It sets up the follow-camera anchors, turns attack input into a
 * signed attack on the nearest opponent, switches camera views, sends hits and score over Photon,
 * and turns flips into crashes. Start resolves the camera, attack, car, input and ranking
 * references only for the local player, and Update and Ragdoll depend on them. The rider and bike
 * ragdolls sit in static fields, so all instances share one pair, which is created once and
 * reused. Ragdoll swaps the bike for that pair, points the camera at it and, while lives remain,
 * attaches an ACPlayerRespawner.
 */
using UnityEngine;
using System.Collections.Generic;

public class ACPlayer : MonoBehaviour
{
	public float 			m_CrashVelocity = 50f;
	public float 			crashSlopeLimit = 60f;		// if bike rotation x falls below this slope, wheel should not be considered on the ground
	public float 			m_DeathVelocity = 40.28f;

	public GameObject rightEnemy, leftEnemy;

	public bool isHonda = false;

	public Transform[] cameraPos;
	public AudioClip bikeCrashClip;

	public Transform  ragdollRider;
	public Transform  ragdollBike;

	public float 			ragdollBodyBoost = 4f;
	public float 			ragdollBikeBoost = 1f;

	private Camera			m_Camera;
	private pauseMenu 		m_PauseMenu;
	private ACAttack		m_Attack;
	private Car 			car;
	private int 			camPos;
	private GTInput input;
	private ranking 		rankScript;

	/// <summary>
	/// This holds the last index applied by setCamPos; starting at -1 means the first call always
	/// runs.
	/// </summary>
	private int				actualCamPos = -1;
	/// <summary>
	/// Camera anchor positions in this bike's local space, captured once in Start, one for each
	/// cameraPos entry.
	/// </summary>
	private List<Vector3>	origCamPos = new List<Vector3>();

	private int				attackNow;
	/// <summary>
	/// Strength of the next attack. It cycles 1, 2, 1, 2, so three attacks in a row have strengths
	/// 1, 2, 1.
	/// </summary>
	private int				attackModifier = 1;
	private GameObject 		attackTarget;

	public GameObject touchPrefab;

	private bool isLocalPlayer = true;

	/// <summary>
	/// Update counts this down from spawn, and contact with the opponent only arms the danger zone
	/// once it is below zero, so the first five seconds are ignored.
	/// </summary>
	private float dangerDetectTime = 5f;
	private bool withinDangerZone = false;

	/// <summary>
	/// These are shared by every instance, so a respawned player reuses the same ragdolls.
	/// </summary>
	private static Transform thisBikeRagdoll;
	private static Transform thisPlayerRagdoll;
	private static ACRagBikeController bikeController;
	private static ACRagdollController bodyController;

	private NetworkController networkController;

	public GameObject GetRagdollBody()
	{
		return thisPlayerRagdoll.gameObject.GetComponentInChildren<Rigidbody>().gameObject;
	}

	public void SetToLocalPlayer(bool flag)
	{
		isLocalPlayer = flag;
	}

	public bool IsLocalPlayer()
	{
		return isLocalPlayer;
	}

	public void Start()
	{
		if (!isLocalPlayer)
			return;

		networkController = GetComponent<NetworkController>();
		m_Camera = GameObject.Find("LevelControl").GetComponentInChildren<Camera>();
		if (null == m_Camera)
			print("Could not find object with tag \"MainCamera\"");

		m_PauseMenu = GameObject.FindWithTag("level control").GetComponent<pauseMenu>();
	
		m_Attack = GetComponentInChildren<ACAttack>();
		car = GetComponentInChildren<Car>();

		if (cameraPos.Length == 0)
		{
			Debug.LogError("ACPlayer: No camera positions assigned to Camera Pos");
		}
		else
		{
			origCamPos.Clear();
			foreach (Transform t in cameraPos)
			{
				origCamPos.Add(transform.InverseTransformPoint(t.position));
			}

			camPos = 0;
			setCamPos(camPos);
		}

		input = FindObjectOfType(typeof(GTInput)) as GTInput;
		rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();

		// A player named OpponentPlayer keeps its other references but never creates the shared
		// ragdolls.
		if (transform.name == "OpponentPlayer")
			return;

		PlayerSkinManager charSkinManager = gameObject.GetComponentInChildren<PlayerSkinManager>();
		// Unity's null check also treats a destroyed ragdoll as missing, so it would be created
		// again here.
		if (!thisBikeRagdoll) {
			thisBikeRagdoll =  Instantiate(ragdollBike, Vector3.zero, Quaternion.identity) as Transform;
			bikeController = thisBikeRagdoll.gameObject.GetComponent<ACRagBikeController>();
			//cancel auto destruct of ragdoll, pool them
			bikeController.CancelAutoDestruct();
			bikeController.SetSkin(charSkinManager.GetBikeIndex());
		}
		
		if (!thisPlayerRagdoll) {
			thisPlayerRagdoll =  Instantiate(ragdollRider, Vector3.zero, Quaternion.identity) as Transform;
			bodyController = thisPlayerRagdoll.gameObject.GetComponent<ACRagdollController>();
			//cancel auto destruct of ragdoll, pool them
			bodyController.CancelAutoDestruct();
			bodyController.SetSkin(charSkinManager.GetRiderIndex(), charSkinManager.GetHairdoIndex(), charSkinManager.GetHelmetTexture(), charSkinManager.GetRiderTexture());
		}
	}
	
	public void AddNitro(float value)
	{
		if (car)
			car.AddNitro(value);
	}

	public int GetAttack()
	{
		return attackNow;
	}

	public void SetAttackFinished()
	{
		attackNow = 0;
		attackTarget = null;
	}

	public GameObject GetAttackTarget()
	{
		return attackTarget;
	}

	public void setFullCamPos(int i)
	{
		camPos = i;
		setCamPos(i);
	}
	
	public void setCamPos(int i)
	{
		// A repeated call with the same index returns at once, so Update can call setCamPos(0)
		// every frame at little cost. Indices at or beyond cameraPos.Length are ignored.
		if (actualCamPos == i)
			return;
		
		actualCamPos = i;
		
		if (cameraPos.Length == 0)
		{
			Debug.LogError("ACPlayer: No camera positions assigned to Camera Pos");
		}
		else if (i < cameraPos.Length)
		{
			SpawnAndFollow smoothFollow = m_Camera.GetComponentInChildren<SpawnAndFollow>();
			Transform pos = cameraPos[i];
			Vector3 origPos = transform.TransformPoint(origCamPos[i]);
			
			smoothFollow.target = pos;
			// The offset is how far the anchor has moved in bike space since Start. Its depth
			// becomes the follow distance and its vertical part the height. For an anchor fixed
			// relative to the bike, both are 0.
			Vector3 localPos = pos.position - origPos;
			
			localPos = transform.InverseTransformDirection(localPos);
			smoothFollow.distance = localPos.z;
			smoothFollow.height = localPos.y;
		}
	}

	public void Update()
	{
		dangerDetectTime -= Time.deltaTime;

		if(this.gameObject.name == "MyPlayer" || Constant.isMultiplayer == false) {

			if(Constant.isMultiplayer) {

				if(Constant.isThisBluetoothPlay) {

				} else {
					// In online play without Bluetooth, the score is sent as a string to all
					// clients every frame.
					networkController.photonView.RPC ("SetEnemyScore", PhotonTargets.All, "" + rankScript.playerScore);
				}
			}

			if (input.GetAttack() || Input.GetKeyDown("x"))
			{
				if(rightEnemy && leftEnemy) {
					
					// When there is an opponent on each side, the nearer one is attacked, and a
					// tie goes to the right one.
					if(Vector3.Distance(transform.position, leftEnemy.transform.position) < Vector3.Distance(transform.position, rightEnemy.transform.position)) {

						if(Constant.isThisBluetoothPlay) {

						} else {
							networkController.photonView.RPC ("ClickedHitButton", PhotonTargets.All, "LeftClicked");
						}

						attackTarget = leftEnemy;
						// The sign gives the side (-1 left, +1 right), and attackModifier gives
						// the strength.
						attackNow = -1 * attackModifier;
					} else {

						if(Constant.isThisBluetoothPlay) {

						} else {
							networkController.photonView.RPC ("ClickedHitButton", PhotonTargets.All, "RightClicked");
						}

						attackTarget = rightEnemy;
						attackNow = 1 * attackModifier;
					}
				} else if(rightEnemy) {

					if(Constant.isThisBluetoothPlay) {

					} else {
						networkController.photonView.RPC ("ClickedHitButton", PhotonTargets.All, "RightClicked");
					}

					attackTarget = rightEnemy;
					attackNow = 1 * attackModifier;

				} else if (leftEnemy) {

					if(Constant.isThisBluetoothPlay) {

					} else {
						networkController.photonView.RPC ("ClickedHitButton", PhotonTargets.All, "LeftClicked");
					}

					attackTarget = leftEnemy;
					attackNow = -1 * attackModifier;

				} else {

					// With no opponent known, the side is chosen at random and attackTarget keeps
					// its current value.
					int dir = (Random.value > 0.5f) ? 1 : -1;
					attackNow = dir * attackModifier;
				}
				
				attackModifier++;
				if (attackModifier >= 3)
					attackModifier = 1;
			}

			// Cinema values 1 to 4 select that camera anchor if it exists and save the choice in
			// PlayerPrefs. Any other value falls back to anchor 0 without saving.
			if (input.GetCinema() == 1)
			{
				if (1 < cameraPos.Length)
				{
					setFullCamPos(1);
					PlayerPrefs.SetInt("CameraPosition", camPos);
				}
			}
			else if(input.GetCinema() == 2)
			{
				if (2 < cameraPos.Length)
				{
					setFullCamPos(2);
					PlayerPrefs.SetInt("CameraPosition", camPos);
				}
			}
			else if(input.GetCinema() == 3)
			{
				if (3 < cameraPos.Length)
				{
					setFullCamPos(3);
					PlayerPrefs.SetInt("CameraPosition", camPos);
				}
			}
			else if(input.GetCinema() == 4)
			{
				if (4 < cameraPos.Length)
				{
					setFullCamPos(4);
					PlayerPrefs.SetInt("CameraPosition", camPos);
				}
			}
			else {
				setCamPos(0);
			}

		} else if (this.gameObject.name == "OpponentPlayer") {

			// The static hit flags in Constant are cleared once read, so each remote click gives
			// exactly one attack of strength 1 against MyPlayer.
			if(Constant.isLeftHitButtonClicked) {
				attackTarget = GameObject.Find("MyPlayer");
				attackNow = -1;

				Constant.isLeftHitButtonClicked = false;
			}

			if(Constant.isRightHitButtonClicked) {
				attackTarget = GameObject.Find("MyPlayer");
				attackNow = 1;

				Constant.isRightHitButtonClicked = false;
			} 
		}

		// While this bike is touching the opponent, the opponent goes into leftEnemy if its world
		// x is greater than this bike's, otherwise into rightEnemy, and the other slot is cleared.
		if (withinDangerZone && this.gameObject.name == "MyPlayer") {
			if(GameObject.Find("OpponentPlayer") != null) {

				GameObject enemy = GameObject.Find("OpponentPlayer");

				if(enemy.transform.position.x > this.transform.position.x) {
					rightEnemy = null;
					leftEnemy = enemy;
				} else {
					leftEnemy = null;
					rightEnemy = enemy;
				}
			}
			
       	} 

		// A remote player crashes on its own side; Start left its attack, car and rank unset.
		if (!isLocalPlayer)
			return;

		if (Input.GetKeyDown("k"))
			Ragdoll(rankScript.decLives());
       	
		// Check if we have flipped, and are not currently crashed, then set us to be crashed
		float rot = transform.localRotation.eulerAngles.z;
		if (Mathf.Abs(rot) > 60f && Mathf.Abs (rot) < 300f && m_Attack.HasCrashed() == false)
		{
			// A flip in the air costs a life and ragdolls the rider. On the ground, the bike
			// crashes and Car.FlipVehicle(false) is called.
			if (m_Attack.IsInAir())
				Ragdoll(rankScript.decLives());
			
			else
			{
				m_Attack.Crash();
				car.FlipVehicle(false);
			}
		}
	}

	public void OnTriggerEnter(Collider other) {
		if (transform.name == "OpponentPlayer") {
			return;
		}

		// Start leaves rankScript unset for a non-local player, so it is looked up here on first
		// use.
		if (! rankScript)
			rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();		

		
		rankScript.CheckForWaypointTrigger(other);

		if (other.name == "bounds")		// game over - fell
		{
			m_PauseMenu.OnGameOver();
		}
	}

	public void OnTriggerStay(Collider other) {
		if(other.name=="OpponentPlayer" && dangerDetectTime < 0 && this.gameObject.name == "MyPlayer") {
			withinDangerZone = true;
		}
	}

	private void OnTriggerExit(Collider other) {
		if(other.name=="OpponentPlayer" && this.gameObject.name == "MyPlayer") {
			withinDangerZone = false;
		}
	}

	public void Ragdoll(int livesLeft)
	{
		// Only one ragdoll per crash: once the attack component reports a crash, further calls do
		// nothing.
		if (m_Attack.HasCrashed())
			return;

		m_Attack.Crash();
		car.ClearAudioTriggers();
		m_Attack.setHealth(0);

		// The velocities are read here, before the bike is zeroed and deactivated at the end, so
		// their motion can pass to the ragdolls.
		Vector3 vel = rigidbody.velocity;
		Vector3 angVel = rigidbody.angularVelocity;
		Rigidbody rRagBody = thisPlayerRagdoll.GetComponentInChildren<Rigidbody>();
		Rigidbody rBikeBody = thisBikeRagdoll.GetComponentInChildren<Rigidbody>();


		bodyController.Appear();
		Vector3 origin = transform.position - new Vector3(0f, 0f, 0f);
		// The rider ragdoll is placed at the bike, pitched 45 degrees about x. The bike ragdoll
		// sits 1.25 units lower and takes the bike's rotation.
		Quaternion rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(45f, 0f, 0f));
		thisPlayerRagdoll.transform.position = origin;
		thisPlayerRagdoll.transform.rotation = rotation;
		rRagBody.transform.position = origin;
		rRagBody.transform.rotation = rotation;
		
		Vector3 bikeOrigin = transform.position - new Vector3(0f, 1.25f, 0f);
		bikeController.Appear();
		
		thisBikeRagdoll.position = bikeOrigin;
		thisBikeRagdoll.rotation = transform.rotation;

		if (rRagBody && rBikeBody) {
			// With the default boosts, a bike moving at 10 m/s throws the rider at 40 m/s and the
			// bike ragdoll at 10 m/s, with the bike spinning three times as fast.
			rRagBody.velocity = vel*ragdollBodyBoost;
			rBikeBody.velocity = vel*ragdollBikeBoost;
			rRagBody.angularVelocity = angVel;
			rBikeBody.angularVelocity = angVel*3f;
			
			// With no lives left, no respawner is added, so the rider is not brought back.
			if (livesLeft > 0) {
				gameObject.GetComponent<SoundController>().Mute(true);	// mute because player no longer exists
				ACPlayerRespawner respawner = rRagBody.gameObject.AddComponent<ACPlayerRespawner>();
				respawner.oldTransform = gameObject.transform;
				respawner.mainCamera = m_Camera;
				respawner.bike = thisBikeRagdoll.gameObject;
				respawner.ragdoll = thisPlayerRagdoll.gameObject;
				respawner.bikeBody = rBikeBody.gameObject;
				respawner.ragdollBody = rRagBody.gameObject;
				respawner.bikeCrashClip = bikeCrashClip;
				respawner.bodyCrashClip = m_Attack.GetBodyCrashClip();
				respawner.totalSeconds = 2f;
				respawner.nitroRemaining = gameObject.GetComponent<Car>().GetNitro();
				respawner.PlayCrashSound();
			}
		}
		else
			print ("Error could not find rigidbody in ragdoll or bike");

		
		// setCamPos(1) applies anchor 1's distance and height. The follow target it sets is then
		// replaced by the ragdoll.
		setCamPos(1);
		SpawnAndFollow smoothFollow = m_Camera.GetComponentInChildren<SpawnAndFollow>();
		if (smoothFollow) {
			Debug.Log("ragdolling. set smoothfollow to target " + thisPlayerRagdoll);
			Debug.Log("ragdolling. set smoothfollow to targetLook " + rRagBody.transform);
			smoothFollow.target = thisPlayerRagdoll;
			smoothFollow.targetLook = rRagBody.transform;
			smoothFollow.isTargetRagdolling = true;
		}
		
		rigidbody.velocity = Vector3.zero;
		gameObject.SetActive(false);
	}
	
	private float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 theAxis)
	{
		// Both directions are flattened onto the plane normal to theAxis, and the sign depends on
		// which way their cross product points along that axis. For example, dirA forward, dirB
		// right and an up axis give +90.
		dirA = dirA - Vector3.Project(dirA, theAxis);
		dirB = dirB - Vector3.Project(dirB, theAxis);
		float angle = Vector3.Angle(dirA, dirB);
		return angle * (Vector3.Dot(theAxis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}
}
