/*
 * Tracks the local player's race progress and drives the race HUD. Awake trims enemies on low
 * quality, sizes the ranking arrays, fills the checkpoint timer and reads the track's waypoints.
 * Update runs the 3 second pre-race countdown, counts the local player in for online play, runs
 * the checkpoint timer down to game over and refreshes the score, rank and timer labels.
 * CheckForWaypointTrigger advances a running waypoint count and the lap as waypoints are passed in
 * order, refilling time at checkpoints. whoislead ranks the player against opponents by that count
 * and by distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ranking : MonoBehaviour {
	public GameObject playerCar;
	private GameObject[] opponents;
	/// <summary>
	/// Starting lives, copied into curLives in Awake.
	/// </summary>
	public int lives = 3;
	[HideInInspector]
	public int playerScore;
	public GameObject displayText;
	public GameObject countdownObject;
	[HideInInspector]
	public int arrayLen;
	/// <summary>
	/// checkarray and dotarray hold one slot per opponent plus a last slot for the player: waypoint
	/// counts and distances compared by whoislead.
	/// </summary>
	private int[] checkarray;
	private float[] dotarray;
	public AudioClip checkpointClip;
	public AudioSource globalSFXSource;
	[HideInInspector]
	public float m_fCheckpointTime;
	/// <summary>
	/// Seconds granted each time the timer is refilled; m_fCheckpointTime counts down from it.
	/// </summary>
	public float m_CheckpointTime = 60.0f;
	/// <summary>
	/// Countdown seconds left, set to 3 in Awake; IsDoingCountdown is true while it is above zero.
	/// </summary>
	private float preRaceTime;

	private int curLives;
	private pauseMenu thePauseMenu;
	private LifeSetter lifeSetter;
	private GameOverlayObject gameOverlay;
	/// <summary>
	/// Ensures this client adds itself to Constant.playerTotal only once.
	/// </summary>
	private bool notifiedOfPresence = false;
	/// <summary>
	/// Ensures the skin is sent once, on the first countdown frame.
	/// </summary>
	private bool sharedSkin = false;

	[HideInInspector]
	public bool isRagdolling = false;
	public int posi;
	private int m_iLap = 1;
	/// <summary>
	/// Waypoints passed in total across all laps; the index within the current lap is this minus
	/// Count*(lap-1).
	/// </summary>
	private int m_iCheckpoints;
	/// <summary>
	/// The ranking on the object tagged level control; checkpoint time and score are refilled
	/// there, which can be a different object from this one.
	/// </summary>
	private ranking levelControl;
	private List<Transform> m_Waypoints = new List<Transform>();
	/// <summary>
	/// Parallel to m_Waypoints: true where that waypoint has an ACCheckpoint.
	/// </summary>
	private List<bool> checkpoints = new List<bool>();
	/// <summary>
	/// One list per lap of the waypoint indices already passed in that lap.
	/// </summary>
	private List<List<int>> passedWaypoints = new List<List<int>>();
	/// <summary>
	/// Index within the lap of the last waypoint passed; used for distance and placement.
	/// </summary>
	private int trackCheckpoint = 0;

	// Use this for initialization
	public void Awake () {
		if (Globals.debug) { 
			m_CheckpointTime = 999.0f; //Give a lot of time when testing
		}
		
		opponents = GameObject.FindGameObjectsWithTag("Enemy");

		// REMOVES OTHER ENEMIES IN LOW QUALITY MODE
		if (ACPrefsManager.GetQuality() == 0) {
			// Only the first enemy found is kept, or the first two on level 4; the rest are
			// untagged before Destroy because Destroy takes effect later, and the re-query below
			// must not find them.
			int opponentsKept = 1;
			int levelNumber = 1;
			int parsedLevel = 1;
			// Expects a scene name like "Level 4"; any other name falls back to the saved level.
			if ((Application.loadedLevelName != null) && (Application.loadedLevelName != string.Empty) && (Application.loadedLevelName.Split(' ').Length > 1) && int.TryParse(Application.loadedLevelName.Split(' ')[1],out parsedLevel)) {
				levelNumber = parsedLevel;
			} else {
				levelNumber = PlayerPrefs.GetInt("selectedLevel", 1);
			}
			
			if (levelNumber == 4) {
				opponentsKept = 2;
			}
			// destroys enemies
			for (int i = opponentsKept; i < opponents.Length; i++) {
				opponents[i].tag = "Untagged";
				Destroy(opponents[i]);
			}
			opponents = GameObject.FindGameObjectsWithTag("Enemy");
		}

		// Sized after trimming, with the extra last slot for the player.
		checkarray = new int[opponents.Length+1];
		dotarray = new float[opponents.Length+1];
		
		ResetCheckpointTime(false);
		preRaceTime = 3f;
		
		curLives = lives;
		lifeSetter = FindObjectOfType(typeof(LifeSetter)) as LifeSetter;
		if (lifeSetter) {
			lifeSetter.SetLives(curLives);
		}
		
		thePauseMenu = GetComponent(typeof(pauseMenu)) as pauseMenu;

		//Sound
		if (globalSFXSource == null)
			Debug.LogError("ranking (Script): globalSFXSource variable not assigned");
		
		if (checkpointClip == null)
			Debug.LogError("ranking (Script): checkpointClip variable not assigned");

		if (thePauseMenu == null)
			Debug.LogError("ranking (Script): Could not find component pauseMenu");

		// ResetWaypoints needs an object tagged level control to exist.
		ResetWaypoints();

		if (!Constant.isMultiplayer)
			countdownObject.SetActive(true);

	}
	
	/* === LIVES === */
	public int GetCurrentLives()
	{
		return curLives;
	}
	
	public void incLives()
	{
		curLives++;
		if (lifeSetter) {
			lifeSetter.SetLives(curLives);
		}
	}
	
	/// <summary>
	/// Returns the lives left after the decrement; game over fires only on the step that lands on
	/// exactly 0.
	/// </summary>
	public int decLives()
	{
		curLives--;
		if (lifeSetter) {
			lifeSetter.SetLives(curLives);
		}
		if (curLives == 0) {
			thePauseMenu.OnGameOver();
		}
		return curLives;
	}
	
	public bool AreOpponentsPresent()
	{
		// True only when playerTotal is exactly 2.
		return Constant.playerTotal == 2;
	}
	
	/* === LIVES === */
	public void Start() {
		Globals.hideAds();
		gameOverlay = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
	}
	
	public void Update () {
		if(Input.GetKeyDown("escape"))
			Application.Quit();
		
		if(playerCar == null)
		{
			playerCar = GameObject.FindWithTag("player");
		}

		if (!notifiedOfPresence)
		{
			// Looks for the local rider each frame until it exists, then counts it once and,
			// unless playing over Bluetooth, tells all clients through a Photon RPC.
			GameObject localPlayer = GameObject.Find("MyPlayer");
			if (localPlayer != null) {
				NetworkController networking = localPlayer.GetComponent<NetworkController>();
				Constant.playerTotal++;
				notifiedOfPresence = true;



				if (!Constant.isThisBluetoothPlay)
					networking.photonView.RPC("NotifyPlayerReady", PhotonTargets.All);
			}
		}

		// The countdown runs offline, or online only once two players are counted.
		if (preRaceTime > 0.0f && (!Constant.isMultiplayer || AreOpponentsPresent()))
		{
			if (!countdownObject.activeSelf)
				countdownObject.SetActive(true);
			// Clamped at exactly 0 so the checkpoint timer below, which needs preRaceTime == 0,
			// can start.
			preRaceTime = Mathf.Max(preRaceTime - Time.deltaTime, 0.0f);

			if (!sharedSkin) {
				if (Constant.isMultiplayer) {
					NetworkController networking = GameObject.Find("MyPlayer").GetComponent<NetworkController>();
					PlayerSkinManager skinManager = GameObject.Find("MyPlayer").GetComponentInChildren<PlayerSkinManager>();

					if (!Constant.isThisBluetoothPlay)
						networking.photonView.RPC("SetEnemySkin", PhotonTargets.All, skinManager.GetIndexString());

				}
				sharedSkin = true;
			}
		}

		// The timer halts while paused, ragdolling or without a player car; if a frame takes it
		// below zero it is clamped and OnGameOver is called, after which the > 0 test stops the
		// block.
		if (m_fCheckpointTime > 0.0f && preRaceTime == 0.0f && !gameOverlay.IsPaused() && !isRagdolling && playerCar != null) {
			m_fCheckpointTime -= Time.deltaTime;
			
			// In case it went under
			if (m_fCheckpointTime < 0.0f) {
				m_fCheckpointTime = 0.0f;
				thePauseMenu.OnGameOver ();
			}
		}

		if(!IsDoingCountdown() && !gameOverlay.IsPaused()) {
			
			// Determine rank
			whoislead();
			
			// Player Score
			string newText = "SCORE " + playerScore.ToString();
			// Labels are only assigned when their text differs.
			if (!newText.Equals(gameOverlay.scoreLabel.text)) {
				gameOverlay.scoreLabel.text = newText;
			}

			if (Constant.isMultiplayer) {
				string enemyScoreText = "ENEMY " + Constant.enemyScore.ToString();
				if (!enemyScoreText.Equals(gameOverlay.enemyScoreLabel.text)) {
					gameOverlay.enemyScoreLabel.text = enemyScoreText;
				}
			}
			
			//Timer
			string timerText = (Mathf.Floor(m_fCheckpointTime)).ToString();
			if (!timerText.Equals(gameOverlay.timerLabel.text)) {
				gameOverlay.timerLabel.text = timerText;
			}
		}
	}
	
	/* === GENERIC GAME FUNCTIONS === */
	//Is in countdown
	public bool IsDoingCountdown()
	{
		return preRaceTime > 0.0f;
	}
	
	/* === CHECKPOINTS === */
	public void ResetCheckpointTime(bool bAwardPoints)
	{
		// Awarding adds the whole seconds left, so 37.9 left gives 37 points, before the timer
		// refills.
		if (bAwardPoints) {
			playerScore += Mathf.FloorToInt(m_fCheckpointTime);
			if (globalSFXSource) {
				globalSFXSource.clip = checkpointClip;
				globalSFXSource.Play();
			}
		}
		m_fCheckpointTime = m_CheckpointTime;
	}

	/// <summary>
	/// Rank is 1 plus the opponents ahead: those with more waypoints passed, or an equal count and
	/// a larger distance value. Example: player at 12, opponents at 14, at 12 with distance 8
	/// against the player's 5, and at 10 gives rank 3. Inactive opponents keep their previous
	/// entries.
	/// </summary>
	public void whoislead() {
		int i = 0;
		int playerIndex = opponents.Length;
		arrayLen = opponents.Length + 1;
		for(i = 0; i < opponents.Length; i++)
		{
			if(opponents[i].GetComponent<ACComputerControl>() != null && opponents[i].activeInHierarchy == true)
			{
				checkarray[i] = opponents[i].GetComponent<ACComputerControl>().GetCurrentWaypoint();
				dotarray[i] = opponents[i].GetComponent<ACComputerControl>().GetWayDist();
			}
		}
		checkarray[playerIndex] = GetCheckpoints();
		dotarray[playerIndex] = GetCheckDist();
		
		int position = 1;
		for(i = 0; i < opponents.Length; i++)
		{
			
			if(checkarray[i] > checkarray[playerIndex]){
				position ++;
			}
			else if(checkarray[i] == checkarray[playerIndex])
			{
				if(dotarray[i] > dotarray[playerIndex])
				{
					position ++;
				}
			}
		}

		posi = position;

		string newText = "RANK " + GetPlayerPosition() + "/" + arrayLen + "\nLAP " + GetLap() + "/" + thePauseMenu.lapCount;
		if (!newText.Equals(gameOverlay.positionLabel.text)) {
			gameOverlay.positionLabel.text = newText;
		}
	}

	public void display()
	{
		GameObject displayIt = Instantiate (displayText) as GameObject;
		// Positions above 5 leave the text as the prefab has it.
		if(GetPlayerPosition() == 1){
			displayIt.guiText.text = "First Position!"; 
		}else if(GetPlayerPosition() == 2){
			displayIt.guiText.text = "Second Position";
		}
		else if(GetPlayerPosition() == 3){
			displayIt.guiText.text = "Third Position";
		}
		else if(GetPlayerPosition() == 4){
			displayIt.guiText.text = "Fourth Position";
		}
		else if(GetPlayerPosition() == 5){
			displayIt.guiText.text = "Fifth Position";
		}
		// The text object is removed after 5 seconds.
		Destroy(displayIt, 5.0f);
	}
	// STUFF STarts here
	public int GetPlayerScore()
	{
		return playerScore;
	}
	
	public void IncrementPlayerScore(int amount)
	{
		playerScore += amount;
	}
	
	public void ResetWaypoints()
	{
		levelControl = GameObject.FindWithTag("level control").GetComponent<ranking>();
		posi = 0;
		m_iLap = 1;
		m_iCheckpoints = 0;
		trackCheckpoint = 0;
		GetWaypoints();
	}
	
	public void GetWaypoints()
	{
		GameObject wayParent = GameObject.FindWithTag("Waypoints");
		m_Waypoints.Clear();
		checkpoints.Clear();
		passedWaypoints.Clear();
		// With nothing tagged Waypoints, the lists stay empty.
		if (wayParent == null)
			return;

		Transform[] points = wayParent.GetComponentsInChildren<Transform>();
		foreach(Transform point in points) {
			if (point != wayParent.transform) {
				m_Waypoints.Add(point);
				ACCheckpoint checkpoint = point.GetComponent<ACCheckpoint>();
				if (checkpoint != null) {
					checkpoints.Add(true);
				} else {
					checkpoints.Add(false);
				}
			}
		}
	}
	
	public void CheckForWaypointTrigger(Collider other)
	{
		if(m_Waypoints == null)
			return;
		// Index of the next expected waypoint in this lap: with 20 waypoints, lap 2 and 25 passed,
		// it is 25-20 = 5.
		int waypoint = m_iCheckpoints-(m_Waypoints.Count * (m_iLap-1));
		if(passedWaypoints.Count == m_iLap-1)
			passedWaypoints.Add(new List<int>());
		// Proceeds when that index is not yet recorded this lap, or at a lap's first waypoint once
		// the lap list is full, or when the expected waypoint is the lap's last one.
		if((waypoint == 0 && passedWaypoints[m_iLap-1].Count == m_Waypoints.Count*m_iLap) ||
			(!passedWaypoints[m_iLap-1].Contains(waypoint)) || 
			(m_iCheckpoints == m_Waypoints.Count*m_iLap-1))
		{
			// Only the expected waypoint's own collider advances progress, so waypoints must be
			// passed in order.
			if(m_Waypoints[waypoint].collider == other)
			{
				m_iCheckpoints++;
				trackCheckpoint = waypoint;
				// Reaching Count*lap total passes starts the next lap: with 20 waypoints the 20th
				// pass moves lap 1 to 2.
				if(m_iCheckpoints >= m_Waypoints.Count*m_iLap)
				{
					m_iLap++;
					if(passedWaypoints.Count == m_iLap-1)
						passedWaypoints.Add(new List<int>());
				}
				if (checkpoints[waypoint]) {
					levelControl.ResetCheckpointTime(true);
					// play the checkpoint effect, save for the last one 
					// so that it doesn't conflict with the victory screen
					if (thePauseMenu.lapCount != GetLap()-1) {
						gameOverlay.ShowCheckpointEffect();
					}
				}

				passedWaypoints[m_iLap-1].Add(waypoint);
			}
		}
	}
	
	public int GetPlayerPosition()
	{
		return posi;
	}
	
	public float GetCheckDist()
	{
		if(m_Waypoints.Count > 0 && playerCar != null)
		{
			// The absolute local z of the player in the current waypoint's space, i.e. its
			// distance along that waypoint's forward axis.
			return Mathf.Abs(m_Waypoints[GetTrackCheckpoint()].InverseTransformPoint(playerCar.transform.position).z);
		}
		return 0;
	}
	
	public int GetLap()
	{
		return m_iLap;
	}
	
	public int GetCheckpoints()
	{
		return m_iCheckpoints;
	}
	
	public int GetTrackCheckpoint()
	{
		return trackCheckpoint;
	}
	
	public void GetCheckpointTransform(Transform transform)
	{
		// Needs at least two waypoints; the target is the next waypoint, with the last wrapping to
		// 0.
		if(m_Waypoints.Count > 1)
		{
			int target = GetTrackCheckpoint()+1;
			if(target >= m_Waypoints.Count)
				target -= m_Waypoints.Count;
			Transform transformTarget = m_Waypoints[target];
			// Puts the given transform 5 units above the last passed waypoint, facing the next
			// one.
			transform.position = m_Waypoints[GetTrackCheckpoint()].position + new Vector3(0f, 5f, 0f);
			transform.LookAt(transformTarget);
		}
	}
}
