using UnityEngine;

/// <summary>
/// Added to the rider ragdoll on a crash; waits for the ragdoll to settle, then respawns at the
/// checkpoint with the saved nitro.
/// </summary>
public class ACPlayerRespawner : MonoBehaviour {

	public Transform oldTransform;
	public GameObject bike, ragdoll, bikeBody, ragdollBody;
	public float totalSeconds, nitroRemaining;
	public AudioClip bikeCrashClip, bodyCrashClip;
	public Camera mainCamera;

	private AudioSource bikeSource, bodySource;
	private float startTime;
	private bool isRespawned;
	private bool soulEscaped = false;	// time spent after we wait for the soul to escape the ragdoll
	private float theLongWait = 4f;
	private ranking rankScript;
	private GameOverlayObject gameOverlay;
	
	public void Start()
	{
		rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
		rankScript.isRagdolling = true;	// player is ragdolling
		
		gameOverlay = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
		if (gameOverlay)
			gameOverlay.HideBonusVision();
		
		// Real time is used so the wait is unaffected by time scale.
		startTime = Time.realtimeSinceStartup;
	}

	public void PlayCrashSound()
	{
		if (bikeBody != null)
		{
			bikeSource = bikeBody.AddComponent<AudioSource>();
			bikeSource.loop = true;
			bikeSource.clip = bikeCrashClip;
			bikeSource.Play();
		}
		
		bodySource = ragdollBody.AddComponent<AudioSource>();
		bodySource.loop = true;
		bodySource.clip = bodyCrashClip;
		bodySource.Play();
	}
	
	public void Update()
	{
		if (!isRespawned)
		{
			// still waiting for the ragdoll to slow enough for the respawning effect...
			if(!soulEscaped && ragdollBody.rigidbody.velocity.magnitude < 1f ) {
				if(gameOverlay) {
					gameOverlay.ShowSoulEscape(ragdollBody);
					gameOverlay.ShowBloodPool(ragdollBody);
				}
				soulEscaped = true;
				startTime = Time.realtimeSinceStartup;
			}
				

			// Respawns totalSeconds after settling, or theLongWait after the last timer start if
			// the body never slows.
			if ((soulEscaped && Time.realtimeSinceStartup - startTime > totalSeconds) || (Time.realtimeSinceStartup - startTime > theLongWait))		// ragdoll has stayed still for a couple of seconds, time to respawn! Or took too long so just respawn anyway
			{
				isRespawned = true;
				// Writes the checkpoint pose into oldTransform before it is used as the spawn
				// point.
				rankScript.GetCheckpointTransform(oldTransform);
				SpawnAndFollow smoothFollow = mainCamera.GetComponentInChildren<SpawnAndFollow>();
				
				GameObject player = smoothFollow.RespawnPlayer(oldTransform);

				// Online the new rider's camera child comes back, so the Car is looked up on its root.
				player.transform.root.GetComponent<Car>().SetNitro(nitroRemaining);

				if (gameOverlay)
					gameOverlay.ShowRespawnEffect();

				rankScript.isRagdolling = false;

				// The old player is destroyed only after the new one exists and has its nitro set.
				Destroy(oldTransform.gameObject);
				bike.GetComponent<ACRagBikeController>().Disappear();
				ragdoll.GetComponent<ACRagdollController>().Disappear();
				// PlayCrashSound adds no bike source when bikeBody is unset.
				if (bikeSource)
					bikeSource.Stop();
				bodySource.Stop();

			}
		}
	}	
}
