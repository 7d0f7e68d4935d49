/*
 * Runs the race session: the pause menu, lap-based win and death-timer loss detection, the
 * end-of-race screens with scoring, and scene changes. Update polls input and race state each
 * frame and drives Time.timeScale and AudioListener.pause. OnGUI reads overlay button clicks and
 * only records a request in loadLevel and buttonTriggered, which the next Update carries out.
 * OnWin and OnGameOver set the flags that IsGameOver reads, score the race, and schedule the pause
 * buttons to reappear five real-time seconds later. Awake must find GTInput, the LevelControl
 * ranking and the GameOverlayObject before Update uses them.
 */
using UnityEngine;

public class pauseMenu : MonoBehaviour {
	
	public int lapCount = 3;			//how many laps to complete before game over
	public float deathTime = 5f;	//how long to wait before ending the game after the player has died
	public bool display;			//whether to display the pause menu
	public GameObject playerCar;
	public bool leaveTimeScaleAlone;
	public bool displayRaceOver;
	/// <summary>
	/// Set by OnWin before DelayedRaceOver fires 1.5 s later, so IsGameOver is already true and the
	/// win cannot be triggered twice in that gap.
	/// </summary>
	private bool triggeredWinDelay = false;
	private bool m_bDisplayGameOver;
	/// <summary>
	/// Countdown in seconds after a death; zero means no countdown is running.
	/// </summary>
	private float curDeathTime;
	private GTInput input;
	/// <summary>
	/// Selects the pause button that receives LoadSelectedLevel: 1 is left, 2 is middle, and any
	/// other value, in practice 3, is right.
	/// </summary>
	private int buttonTriggered;
	private bool isLoadingLevel;
	private ranking rankScript;
	private int firstPlacePoints = 2000;
	private int secondPlacePoints = 1000;
	private int multiplayerWinAward = 1000;
	public float physicsTimeStep = 0.02f;
	private bool poppedUpTutorial = false;
	private bool needToShowPauseButtons = false;
	private float showPauseButtonsTime;
	private bool isMuted;
	
	/// <summary>
	/// -1 means no request, 0 loads scene 0, and 1 attaches LoadSelectedLevel to a button.
	/// </summary>
	private int loadLevel = -1;
	public AudioClip m_WinAudio;
	public AudioClip m_LoseAudio;
	private AudioSource m_AudioSourceNonLoop;
	
	//ads
	private GameOverlayObject m_GameOverlay;
	private bool showAdsOnPause;
	
	private int currentlyLoadedLevel = 1;

	void OnApplicationPause(bool paused) {
		// flush the Mesh cache when returning from background to fix Android GL crash
		Object[] meshes = FindObjectsOfType(typeof(SkinnedMeshRenderer));
		foreach (SkinnedMeshRenderer sm in meshes)
		{
			if ((sm == null) || (sm.sharedMesh == null))
				continue;
			sm.sharedMesh.vertices = sm.sharedMesh.vertices;
			sm.sharedMesh.colors = sm.sharedMesh.colors;
			sm.sharedMesh.colors32 = sm.sharedMesh.colors32;
			sm.sharedMesh.uv = sm.sharedMesh.uv;
		}

		// Going to the background opens the pause menu, but not over an end screen.
		if (paused && !IsGameOver()) {
			display = true;
			m_GameOverlay.SetPauseMode(display);
			m_GameOverlay.pauseButtons.ShowPause();
		}
		
		if(!paused){
			// Clearing the flag on resume lets Update pause the listener again if time is still
			// stopped.
			isMuted = false;
			
		}
		
	}
	
	public void Start(){
		Time.timeScale = 1f;	//reset timer when a new level is loaded
		isMuted = false;
		// Added at runtime, without looping, for the one-shot win and lose clips.
		m_AudioSourceNonLoop = gameObject.AddComponent<AudioSource>();
		m_AudioSourceNonLoop.playOnAwake = false;
		m_AudioSourceNonLoop.loop = false;

		if(!Constant.isMultiplayer){
			ShowTutorial();
		}
	}

	public void ShowTutorial(bool forceShow = false){
		// The flag stays 1 once set, so the tutorial appears automatically only once;
		// poppedUpTutorial makes the next Update open the pause menu.
		if(PlayerPrefs.GetInt("OverlayTutorial", 0) == 0 || forceShow){
			PlayerPrefs.SetInt("OverlayTutorial", 1);
			poppedUpTutorial = true;
			(FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject).ShowTutorial();
		}
	}
	
	/// <summary>
	/// Runs before Start, so these lookups are ready by the first Update.
	/// </summary>
	public void Awake(){
		input = FindObjectOfType(typeof(GTInput)) as GTInput;
		rankScript = GameObject.Find("LevelControl").GetComponent<ranking>();
		m_GameOverlay = FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject;
		currentlyLoadedLevel = LevelMap.GetCurrentlyLoadedLevel();
	}
	
	public void Update() { 
		// Uses real time because timeScale is 0 on the end screens and scaled time would not
		// advance.
		if (needToShowPauseButtons && Time.realtimeSinceStartup >= showPauseButtonsTime) {
			ShowPauseButtons();
			needToShowPauseButtons = false;
		}

		// Audio is paused while time is stopped during play, and released once time runs again or
		// the race ends, so the win and lose clips can still play.
		if (isMuted) {
			if (Time.timeScale == 1f || IsGameOver()) {
				Debug.Log("audio listener stop");
				AudioListener.pause = false;
				isMuted = false;
			}
		}
		
		if (!isMuted && Time.timeScale == 0f && !IsGameOver()) {
			Debug.Log("audio listener start");
			AudioListener.pause = true;
			isMuted = true;
		}
		
		// Until a "player"-tagged object exists, it is searched for every frame and no win or loss
		// checks run.
		if(playerCar == null){
			playerCar = GameObject.FindWithTag("player");
		}else{
			if(!IsGameOver()){
				if(Constant.opponentLost){
					OnWin();
				}else if(Constant.opponentWon){
					OnGameOver();
				}
			}
			
			if(rankScript && !triggeredWinDelay && !displayRaceOver && !Constant.opponentWon){
				// GetLap() minus one gives completed laps: with lapCount 3, the win fires once
				// GetLap() returns 4 or more.
				if(lapCount <= rankScript.GetLap()-1){
					OnWin();
				}
			}
		}
		
		if(playerCar != null && IsGameOver()){
			playerCar.GetComponent<SoundController>().Mute(true);
		}
		
		if(input.GetPause() || poppedUpTutorial ){
			showAdsOnPause = false;
			
			// The pause input toggles the menu, but a tutorial popup always forces it open.
			display = !display || poppedUpTutorial;
			m_GameOverlay.SetPauseMode(display);
			if(display){
				m_GameOverlay.pauseButtons.ShowPause();
			}
            poppedUpTutorial = false;
		}
		
		//pause the game if not loading a level
		if(display && !isLoadingLevel){
			// Rewritten every frame, so timeScale is 1 whenever the menu is closed. The end-screen
			// methods called from OnGUI set it back to 0.
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1f;
		}
		
		if(curDeathTime != 0){
			// Clamped at zero so the equality test is hit exactly once. With deathTime 5,
			// OnGameOver runs after about 5 s of unpaused play.
			curDeathTime = Mathf.Max(curDeathTime-Time.deltaTime, 0);
			if(curDeathTime == 0){
				OnGameOver();
			}
		}
		
		//runs during the update cycle if a map needs to be loaded
		//we're saving game references in playerprefs because the game must be unpaused before loading.
		if(loadLevel > -1){
			// Stays true, so Update no longer stops time and the load can proceed.
			isLoadingLevel = true;
			if(loadLevel == 0){
				Time.timeScale = 1f;
				Application.LoadLevel(0);
			}else if(loadLevel == 1){
				if(buttonTriggered == 1){
					m_GameOverlay.pauseButtons.leftButton.gameObject.AddComponent<LoadSelectedLevel>();
				}else if(buttonTriggered == 2){
					m_GameOverlay.pauseButtons.middleButton.gameObject.AddComponent<LoadSelectedLevel>();
				}else{
					m_GameOverlay.pauseButtons.rightButton.gameObject.AddComponent<LoadSelectedLevel>();
				}
			}
			// Cleared so the request is handled in only one frame.
			loadLevel = -1;
		}
	}

	
	/// <summary>
	/// Called by name through Invoke from OnWin.
	/// </summary>
	public void DelayedRaceOver ()
	{
		displayRaceOver = true;
		Globals.showAds();
	}
	
	public void OnGUI() {
		if(display) {
			// Ads are requested once per opening of the menu, because showAdsOnPause is cleared
			// whenever the menu is toggled or resumed.
			if(!showAdsOnPause) {
				showAdsOnPause = true;
				Globals.showAds();
			}

			if(m_GameOverlay.pauseButtons.leftButton.IsClicked()) {
				Time.timeScale = 1;
				loadLevel = 0;
				Globals.hideAds();
			}
			if (m_GameOverlay.pauseButtons.middleButton.IsClicked()) {
				AudioListener.pause = false;
				loadLevel = 1;
				buttonTriggered = 2;
				Globals.hideAds();
			}
			if (m_GameOverlay.pauseButtons.rightButton.IsClicked()) {
				showAdsOnPause = false;
				display = false;
				m_GameOverlay.SetPauseMode(false);
				Globals.hideAds();
			}
		}

		// End screens clear display on every GUI pass, so the pause menu cannot reopen over them.
		if (displayRaceOver) {
			display = false;
			raceOver();
		}

		if(m_bDisplayGameOver) {
			display = false;
			GameOver();
		}
	}
	
	/// <summary>
	/// In networked multiplayer this tells every client to run TriggerLose, and the local player
	/// gets multiplayerWinAward added to the score.
	/// </summary>
	public void OnWin()
	{
		if(Constant.isMultiplayer){
			rankScript.IncrementPlayerScore(multiplayerWinAward);
			NetworkController networkCarScript = playerCar.GetComponent<NetworkController>();
			if(!Constant.isThisBluetoothPlay){
				networkCarScript.photonView.RPC("TriggerLose", PhotonTargets.All);
			}
		}
		
		m_GameOverlay.ShowFinalCheckpointEffect();
		playerCar.GetComponent<ACPlayer>().setFullCamPos(3);
		
		CalculateWinScreen();
		
		
		Globals.showAds();

		// maybe show additional full screen ad
		if (!ACPrefsManager.GetFullVersion()) {
			Globals.showFullScreenAd();
		}
		
		triggeredWinDelay = true;
		Invoke("DelayedRaceOver", 1.5f);
	}

	public void OnGameOver(){
		if(Constant.isMultiplayer){
			NetworkController networkCarScript = playerCar.GetComponent<NetworkController>();
			if(!Constant.isThisBluetoothPlay){
				networkCarScript.photonView.RPC("TriggerWin", PhotonTargets.All);
			}
		}
		
		m_bDisplayGameOver = true;
		
		// playerCar is null-checked only here, because OnGameOver can also be reached from the
		// death countdown.
		if (playerCar != null) playerCar.GetComponent<ACPlayer>().setFullCamPos(3);
		CalculateGameOverScreen();
		
		Globals.showAds();

		// maybe show additional full screen ad
		if (!ACPrefsManager.GetFullVersion()) {
			Globals.showFullScreenAd();
		}
	}
	
	
	public void CalculateGameOverScreen ()
	{
		playAudioClipNonLoop(m_LoseAudio);
		
		GameObject levelControlObj = GameObject.FindWithTag("level control");
		// The end screen is shown only when an object tagged "level control" exists.
		if(levelControlObj) {
			int totalScore = levelControlObj.GetComponent<ranking>().GetPlayerScore();
			m_GameOverlay.SetPauseMode(true);
			m_GameOverlay.pauseButtons.ShowGameOver(totalScore, ACPrefsManager.GetScore(currentlyLoadedLevel), ACPrefsManager.GetScore());
			m_GameOverlay.pauseButtons.HideButtonsOnAd();
			needToShowPauseButtons = true;
			showPauseButtonsTime = Time.realtimeSinceStartup + 5;
		}
	
	}
	
	public void CalculateWinScreen()
	{
		playAudioClipNonLoop(m_WinAudio);
		
		GameObject levelControlObj = GameObject.FindWithTag("level control");
		if(levelControlObj) {
			int scoreForPosition = 0;
			// First place adds 2000 and second place adds 1000. For example, a player score of
			// 3500 in second place gives a total of 4500.
			if(rankScript.GetPlayerPosition() == 1){
				scoreForPosition = firstPlacePoints;
			}else if(rankScript.GetPlayerPosition() == 2){
				scoreForPosition = secondPlacePoints;
			}
			
			int totalScore = levelControlObj.GetComponent<ranking>().GetPlayerScore()+scoreForPosition;
			// Read before SetScore, so ShowWin receives the previous best.
			int currentBestLevelScore = ACPrefsManager.GetScore(currentlyLoadedLevel);
			bool newBest = false;
			if (totalScore > currentBestLevelScore)
			{
				ACPrefsManager.SetScore(currentlyLoadedLevel, totalScore);
				newBest = true;
			}
			
			// The overall total grows after every win, whether or not it set a new best.
			ACPrefsManager.IncrementScore(totalScore);
			m_GameOverlay.SetPauseMode(true);
			m_GameOverlay.pauseButtons.ShowWin(totalScore, currentBestLevelScore, ACPrefsManager.GetScore(), newBest, false);
			m_GameOverlay.pauseButtons.HideButtonsOnAd();
			needToShowPauseButtons = true;
			showPauseButtonsTime = Time.realtimeSinceStartup + 5;
		}

		
	}
	
	
	public void playAudioClipNonLoop(AudioClip clip)
	{
		if (clip != null)
		{
			m_AudioSourceNonLoop.clip = clip;
			m_AudioSourceNonLoop.Play();
		}			
	}
	
	
	public void ShowPauseButtons() {
		m_GameOverlay.pauseButtons.ShowButtonsOnAd();
	}
	
	/// <summary>
	/// Called on every OnGUI pass while the game-over flag is set, so it keeps time stopped until a
	/// button is clicked.
	/// </summary>
	public void GameOver() {
		Time.timeScale = 0;
		
		if(m_GameOverlay.pauseButtons.leftButton.IsClicked()){
			Time.timeScale = 1f;
			loadLevel = 0;
			Globals.hideAds();
		}
		
		if(m_GameOverlay.pauseButtons.rightButton.IsClicked()){
			Time.timeScale = 1f;
			loadLevel = 1;
			buttonTriggered = 3;
			Globals.hideAds();
		}
	}
	public void raceOver() {
		Time.timeScale = 0;

		if(m_GameOverlay.pauseButtons.leftButton.IsClicked()){
			Time.timeScale = 1f;

			loadLevel = 1;
			buttonTriggered = 1;
			Globals.hideAds();
		}
		if(m_GameOverlay.pauseButtons.middleButton.IsClicked()){
			Time.timeScale = 1f;
			loadLevel = 0;
			Globals.hideAds();
		}
		if(m_GameOverlay.pauseButtons.rightButton.IsClicked()){
			Time.timeScale = 1f;
			// Stores the next level index before the button-3 load path runs.
			PlayerPrefs.SetInt("selectedLevel", currentlyLoadedLevel + 1);
			loadLevel = 1;
			buttonTriggered = 3;
			Globals.hideAds();
		}
	}
	public bool IsGameOver(){
		// True from the moment OnWin or OnGameOver runs.
		return triggeredWinDelay || displayRaceOver || m_bDisplayGameOver;
	}
	
	public void OnPlayerDeath(){
		// Calling this again restarts the countdown from the full deathTime.
		curDeathTime = deathTime;
	}	
	
	public bool IsActive(){
		return display;
	}
	
}
