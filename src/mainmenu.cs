/*
 * Drives the front-end menu as an immediate-mode GUI: OnGUI checks a set of display flags on each
 * pass and draws the matching panel, and each panel's buttons flip those flags to move between the
 * main menu, other options, bike selection and level selection. Every GUITexture is rescaled and
 * disabled in Start, then serves only as the image and screen rectangle for a GUI.Button or
 * GUI.Label. Bike and level choices live in carsel as one-based indices, which its selection
 * methods wrap before aiming the camera. Unlock thresholds, purchase flags, quality and player XP
 * pass through PlayerPrefs, and pressing Race hands the level index to load.
 */
using UnityEngine;

public class mainmenu : MonoBehaviour {
	
	/// <summary>
	/// The states EnableGUITextures switches on.
	/// </summary>
	private const int mainState = 0;
	private const int optionsState = 1;
	private const int helpState = 2;
	private const int bikeSelectState = 3;
	private const int levelSelectState = 4;
	
	/// <summary>
	/// Panel flags read by OnGUI and otherOptions; several can be true at once, and each panel
	/// draws only while its flag is set, so a button that clears its own flag closes that panel on
	/// the next pass.
	/// </summary>
	private bool maindisplay = true;
	private bool optiondisplay = false;
	private bool otherOptionsDisplay = false;
	private bool helpdisplay = false;
	private bool linksDisplay = false;
	private bool creditsDisplay = false;
	private bool carselection = false;
	private bool levelselection = false;	
	private int steer;
	// The frame of the last swipe GetSwipe reported.
	private int swipeFrame = -1;
	
	/// <summary>
	/// Camera rig that owns the one-based whichcar and whichlevel indices; this menu changes them
	/// and then calls carselections or levelselections to wrap them and retarget the camera.
	/// </summary>
	public carselection carsel;
	/// <summary>
	/// Receives the chosen level index and the start flag when Race is pressed.
	/// </summary>
	public loading load;	
	public GUITexture playGameTexture;	
	public GUITexture optionsTexture;
	public GUITexture otherOptionsTexture;
	public GUITexture helpTexture;
	public GUITexture websiteTexture;
	public GUITexture shareTexture;	
	public GUITexture achievementsTexture;
	public GUITexture paidVersionTexture;
	public GUITexture quitTexture;	
	public GUITexture buyTexture;
	public GUITexture restorePurchasesTexture;	
	public GUITexture linksTexture;
	/// <summary>
	/// Entries shown by linksMenu, each pairing a button texture with the address it opens.
	/// </summary>
	public Link[] links;	
	public GUITexture creditsTexture;
	public GUITexture creditsMenuTexture;	
	public GUITexture levelSelectTitleTexture;
	public GUITexture backTexture;
	public GUITexture nextTexture;
	public GUITexture raceTexture;
	public GUITexture mainMenuTexture;
	public GUITexture selectLevelTexture;
	public GUITexture[] helpTextures;
	public GUITexture highQualityTexture;
	public GUITexture mediumQualityTexture;
	public GUITexture lowQualityTexture;		
	/// <summary>
	/// Entry i is the XP needed for bike i + 1; selection indexes it with whichcar - 1, so it needs
	/// at least as many entries as carsel has bike targets.
	/// </summary>
	public int[] bikeUnlockXP;
	/// <summary>
	/// Copied to PlayerPrefs in Start; the level gate in levelsel reads the Level unlock key
	/// instead.
	/// </summary>
	public int[] levelUnlockXP;		
	public GUISkin s1;
	/// <summary>
	/// Shows a Reset button in OnGUI that zeroes player XP and the unlock counters.
	/// </summary>
	public bool doesResetData;
	/// <summary>
	/// Only chooses which purchase message the buy buttons log.
	/// </summary>
	public bool isLiteVersion = false;	
	
	public Rect playerXPRect  = new Rect(-320, 80, 600, 40);
	 
	// URL used when player taps website button
	public string websiteURL = "http://www.redlinestudio.example";
	public string paidVersionURL = "http://itunes.apple.com/us/app/race-stunt-fight!/id000000000?mt=8";	
	public string linkURL = "http://www.redlinestudio.example";
		
	// For the sharing via Facebook feature, you'll need to set the pictureURL and paidVersionURL appropriately.
	// Only if you are not using the Lite version
	public string pictureURL = "http://www.redlinestudio.example/game/icon.png";
		
	// Title used when sharing via Facebook		
	public string postTitle = "Redline Studio's iPhone Game!";
		
	// Caption used when sharing via Facebook		
	public string postCaption = "Check out RS's motorcycle game...";
	
	// Description used when sharing via Facebook	
	public string postDescription = "Hey its finally out, the Redline Studio motorcycle game...sick!";	
	
	// Set these for achievement support
	public int swipeDistance = 1;
	public bool enableGameCenter = true;	

	public Rect resetData  = new Rect(-550, 140, 600, 40);
	
	private GameObject adMobHelper;
	
    /// <summary>
    /// Serializable so the links array can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Link
    {
        public GUITexture guiTexture;
        public string url;
    }

    /// <summary>
    /// Awake runs before Start, so billing is initialised with the key from Globals before any buy
    /// button can be drawn.
    /// </summary>
    public void Awake()
	{
        Debug.Log("DEBUG Initialization of android IAP goes here");
        GoogleIAB.init(Globals.androidDeveloperPortalPublicKey);
    }

	/// <summary>
	/// Textures that the menu code dereferences unguarded log errors when unassigned, while share,
	/// achievements and paid-version only warn, because every later use of them is wrapped in a
	/// null check.
	/// </summary>
	public void Start (){

		if (Globals.debug)
			Debug.LogWarning("Debug mode is on! Turn this off before submitting: Globals.js");

		if (playGameTexture == null)
			Debug.LogError("mainmenu (Script): playGameTexture not assigned.");
		
		if (optionsTexture == null)
			Debug.LogError("mainmenu (Script): optionsTexture not assigned.");
		
		if (otherOptionsTexture == null)
			Debug.LogError("mainmenu (Script): otherOptionsTexture not assigned.");
		
		if (helpTexture == null)
			Debug.LogError("mainmenu (Script): helpTexture not assigned.");
		
		if (websiteTexture == null)
			Debug.LogError("mainmenu (Script): websiteTexture not assigned.");

		if (levelSelectTitleTexture == null)
			Debug.LogError("mainmenu (Script): levelSelectTitleTexture not assigned.");

		if (backTexture == null)
			Debug.LogError("mainmenu (Script): backTexture not assigned.");	

		if (nextTexture == null)
			Debug.LogError("mainmenu (Script): nextTexture not assigned.");			

		if (raceTexture == null)
			Debug.LogError("mainmenu (Script): raceTexture not assigned.");	
				
		if (mainMenuTexture == null)
			Debug.LogError("mainmenu (Script): mainMenuTexture not assigned.");	
				
		if (selectLevelTexture == null)
			Debug.LogError("mainmenu (Script): selectLevelTexture not assigned.");	

		if (highQualityTexture == null)
			Debug.LogError("mainmenu (Script): highQualityTexture not assigned.");	
				
		if (mediumQualityTexture == null)
			Debug.LogError("mainmenu (Script): mediumQualityTexture not assigned.");	

		if (lowQualityTexture == null)
			Debug.LogError("mainmenu (Script): lowQualityTexture not assigned.");	
				
		if (linksTexture == null)
			Debug.LogError("mainmenu (Script): linksTexture not assigned.");	
		
		if (shareTexture == null)
			Debug.LogWarning("mainmenu (Script): shareTexture not assigned.");	
		
		if (achievementsTexture == null)
			Debug.LogWarning("mainmenu (Script): achievementsTexture not assigned.");	
		
		if (paidVersionTexture == null)
			Debug.LogWarning("mainmenu (Script): paidVersionTexture not assigned.");
		
		if (buyTexture == null)
			Debug.LogError("mainmenu (Script): buyTexture not assigned.");
		
		if (restorePurchasesTexture == null)
			Debug.LogError("mainmenu (Script): restorePurchasesTexture not assigned.");

		if (creditsTexture == null)
			Debug.LogError("mainmenu (Script): creditsTexture not assigned.");	
		
		if (creditsMenuTexture == null)
			Debug.LogError("mainmenu (Script): creditsMenuTexture not assigned.");	
					
		// Maps the stored quality choice back to a quality level, using the same pairs options
		// writes: 1 gives level 0, 2 gives 3, 3 gives 4; any other value, including the default 0,
		// leaves the current level alone.
		if (PlayerPrefs.GetInt("Quality") == 1){
			QualitySettings.SetQualityLevel(0);
		}
		else if (PlayerPrefs.GetInt("Quality") == 2){
			QualitySettings.SetQualityLevel(3);
		}
		else if (PlayerPrefs.GetInt("Quality") == 3){
			QualitySettings.SetQualityLevel(4);
		}
		
		// Scaling must run before the first OnGUI pass, since the buttons take their rectangles
		// from these insets.
		initGUIElements();

		// Publishes the Inspector thresholds for other scenes; with bikeUnlockXP {0, 500, 1500}
		// this writes a count of 3 and keys Bike unlock XP 0 to 2. The writes repeat on every
		// Start, so edits in the Inspector replace stored values.
		PlayerPrefs.SetInt("Bike unlock count", bikeUnlockXP.Length);
		for (int x=0; x < bikeUnlockXP.Length; x++){
			PlayerPrefs.SetInt("Bike unlock XP " + x, bikeUnlockXP[x]);
		}

		PlayerPrefs.SetInt("Level unlock count", levelUnlockXP.Length);
		for(int i=0; i < levelUnlockXP.Length; i++){
			PlayerPrefs.SetInt("Level unlock XP " + i, levelUnlockXP[i]);
		}		
		

		// Blocks both portrait orientations for this scene.
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		Globals.hideAds();
	}
	
	/// <summary>
	/// Scales position as well as size, so an inset of (10, 20, 100, 50) times 1.5 becomes (15, 30,
	/// 150, 75) and keeps its relative place on screen.
	/// </summary>
	void MultiplyInset(GUITexture texture, float multiplier)
	{
		texture.pixelInset = new Rect(texture.pixelInset.x * multiplier,
                                      texture.pixelInset.y * multiplier,
                                      texture.pixelInset.width * multiplier,
                                      texture.pixelInset.height * multiplier);
	}

	/// <summary>
	/// Scales every menu texture from the 960x640 layout to the current screen and hides them all;
	/// the smaller ratio is used so nothing overflows, e.g. on 1280x720 xMult is 1.333 and yMult
	/// 1.125, so 1.125 is applied.
	/// </summary>
	public void initGUIElements(){

		// Retina graphics are along the lines of 960x640, so assume the artist has prepared the regular
		// graphics based on that, and use the screen width and height to determine any re-scaling to
		// non-retina resolutions.

		float xMult = (float) Screen.width / 960f;
		float yMult = (float) Screen.height / 640f;
		
		float retinaHorizMultiplier = 0f;
		if (xMult < yMult)
			retinaHorizMultiplier = xMult;
		else
			retinaHorizMultiplier = yMult;

		MultiplyInset(playGameTexture, retinaHorizMultiplier);
		MultiplyInset(optionsTexture, retinaHorizMultiplier);
		MultiplyInset(otherOptionsTexture, retinaHorizMultiplier);
		otherOptionsTexture.enabled = false;

		// Each link texture is scaled and hidden; a null links array is skipped.
		if (links != null)
		{
			foreach (Link link in links)
			{
				GUITexture texture = link.guiTexture;
				MultiplyInset(texture, retinaHorizMultiplier);
				texture.enabled = false;
			}
		}
		
		MultiplyInset(helpTexture, retinaHorizMultiplier);
		MultiplyInset(websiteTexture, retinaHorizMultiplier);
		websiteTexture.enabled = false;
		
		if (shareTexture)
		{
			MultiplyInset(shareTexture, retinaHorizMultiplier);
		}
		
		if (achievementsTexture)
		{
			MultiplyInset(achievementsTexture, retinaHorizMultiplier);
		}

		
		if (paidVersionTexture)
		{
			MultiplyInset(paidVersionTexture, retinaHorizMultiplier);
			paidVersionTexture.enabled = false;			
		}
		
		MultiplyInset(quitTexture, retinaHorizMultiplier);
		quitTexture.enabled = false;

		MultiplyInset(levelSelectTitleTexture, retinaHorizMultiplier);
		MultiplyInset(backTexture, retinaHorizMultiplier);
		MultiplyInset(nextTexture, retinaHorizMultiplier);
		MultiplyInset(raceTexture, retinaHorizMultiplier);
		MultiplyInset(mainMenuTexture, retinaHorizMultiplier);
		MultiplyInset(selectLevelTexture, retinaHorizMultiplier);
		
		for (int i = 0; i < helpTextures.Length; i++)
		{
			MultiplyInset(helpTextures[i], retinaHorizMultiplier);
		}
		
		MultiplyInset(highQualityTexture, retinaHorizMultiplier);
		MultiplyInset(mediumQualityTexture, retinaHorizMultiplier);
		MultiplyInset(lowQualityTexture, retinaHorizMultiplier);
		
		MultiplyInset(linksTexture, retinaHorizMultiplier);
		linksTexture.enabled = false;

		MultiplyInset(buyTexture, retinaHorizMultiplier);
		buyTexture.enabled = false;
		
		MultiplyInset(restorePurchasesTexture, retinaHorizMultiplier);
		restorePurchasesTexture.enabled = false;

		MultiplyInset(creditsTexture, retinaHorizMultiplier);
		creditsTexture.enabled = false;
		
		// The credits panel image is scaled through the helper that recomputes the same
		// multiplier.
		setupGuiTexture(creditsMenuTexture);
		
		// Every call passes false, so each texture group is disabled and the textures are never
		// rendered directly; OnGUI draws their images itself.
		EnableGUITextures(mainState, false);
		EnableGUITextures(optionsState, false);
		EnableGUITextures(helpState, false);
		EnableGUITextures(bikeSelectState, false);
		EnableGUITextures(levelSelectState, false);
	}

	/// <summary>
	/// Recomputes the min(width/960, height/640) factor for a single texture, applies it and
	/// disables the texture.
	/// </summary>
	public void setupGuiTexture(GUITexture texture){

		float xMult = (float) Screen.width / 960f;
		float yMult = (float) Screen.height / 640f;
		
		float retinaHorizMultiplier = 0f;
		if (xMult < yMult)
			retinaHorizMultiplier = xMult;
		else
			retinaHorizMultiplier = yMult;

		MultiplyInset(texture, retinaHorizMultiplier);
		texture.enabled = false;
	}

	// Update is called once per frame
	public void Update () {
		
		// Unity reports the Android back key as Escape, so that key quits from the menu.
		if (Input.GetKeyDown("escape")) 
			Application.Quit();
	}
	
	/// <summary>
	/// Panels are checked in a fixed order each pass, and the reset button and XP label are drawn
	/// under any panel.
	/// </summary>
	public void OnGUI(){
		
		GUI.skin = s1;
		
		if (maindisplay == true){
			mainMenu();
		}
		
		if (otherOptionsDisplay == true){
			otherOptions();
		}
		
		if (carselection == true){
			selection();
		}
		
		if (levelselection == true){
			levelsel();
		}
		
		// Sets XP to 0 and resets the unlock counts; Start rewrites the per-bike and per-level
		// threshold keys on the next run.
		if (doesResetData){
			if (GUI.Button(resetData,"Reset")){
				PlayerPrefs.SetInt("Player XP", 0);
				PlayerPrefs.SetInt("Bike unlock XP ", 0);
				PlayerPrefs.SetInt("Bike unlock count", 1);
				PlayerPrefs.SetInt("Level unlock XP ", 0);
				PlayerPrefs.SetInt("Level unlock count", 0);
				PlayerPrefs.SetInt("Level unlock", 1);
			}
		}
		
		// Reads the stored XP on every pass, defaulting to 0, so changes appear immediately.
		GUI.Label(playerXPRect,"Your Points " + PlayerPrefs.GetInt("Player XP"));		
		
	}
	
	/// <summary>
	/// The first set sub-panel flag wins, in the order options, help, credits, links; only when
	/// none is set is the list of other-option buttons drawn.
	/// </summary>
	public void otherOptions(){
		if (optiondisplay == true){
			options();
		}
		else if (helpdisplay == true){
			help();
		}
		else if (creditsDisplay == true){
			credits();
		}		
		else if (linksDisplay == true){
			linksMenu();
		}
		else{
			Rect rect = optionsTexture.GetScreenRect();
			if (GUI.Button(rect, optionsTexture.texture)){
				optiondisplay = true;
			}
			
			rect = helpTexture.GetScreenRect();		
			if (GUI.Button(rect, helpTexture.texture)){
				helpdisplay = true;
			}
			
			rect = websiteTexture.GetScreenRect();					
			if (GUI.Button(rect, websiteTexture.texture)){			
				Application.OpenURL(websiteURL);
			}

			rect = creditsTexture.GetScreenRect();						
			if (GUI.Button(rect, creditsTexture.texture)){			
				creditsDisplay = true;			
			}			
			
			rect = linksTexture.GetScreenRect();						
			if (GUI.Button(rect, linksTexture.texture)){			
				linksDisplay = true;			
			}

			rect = restorePurchasesTexture.GetScreenRect();
			if (GUI.Button(rect, restorePurchasesTexture.texture)){
			}
			
			// mainMenuTexture acts as the back button on every panel; here it returns from the
			// other options list to the main menu.
			rect = mainMenuTexture.GetScreenRect();					
			if (GUI.Button(rect,mainMenuTexture.texture)){			
				otherOptionsDisplay = false;
				maindisplay = true;
			}
		}
	}
	

	public void linksMenu(){		
		
		// A null links array leaves only the back button.
		if (links != null)
		{
			foreach (Link link in links)
			{			
				Rect rect = link.guiTexture.GetScreenRect();
				if (GUI.Button(rect, link.guiTexture.texture))
				{
					Application.OpenURL(link.url);
				}
			}
		}
			
		// Clearing linksDisplay returns to the other options list, because otherOptionsDisplay
		// stays true.
		Rect backRect = mainMenuTexture.GetScreenRect();					
		if (GUI.Button(backRect, mainMenuTexture.texture)){			
			linksDisplay = false;
		}
	}
	
	/// <summary>
	/// Play resets whichcar to 1 and calls carselections so the camera starts on the first bike.
	/// </summary>
	public void mainMenu(){
		Rect rect = playGameTexture.GetScreenRect();
		if (GUI.Button(rect,playGameTexture.texture)){
			carselection = true;
			maindisplay = false;
			carsel.whichcar = 1;
			carsel.carselections();
		}
			
		rect = otherOptionsTexture.GetScreenRect();
        if (GUI.Button(rect,otherOptionsTexture.texture)){
			maindisplay = false;
			otherOptionsDisplay = true;
		}
			
		// The paid-version button is drawn only when its texture is assigned.
		if (paidVersionTexture)
		{
			rect = paidVersionTexture.GetScreenRect();
			if (GUI.Button(rect,paidVersionTexture.texture)){
				Application.OpenURL(paidVersionURL);
			}
		}
			
		// The quit button is not drawn on the iPhone player.
		if (Application.platform != RuntimePlatform.IPhonePlayer){
			rect = quitTexture.GetScreenRect();					
			if (GUI.Button(rect,quitTexture.texture)){			
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Back and Next step whichlevel down or up, and levelselections wraps it into 1 to
	/// levelTargets.Length and moves the camera. GetSwipe keeps a single swipe from triggering both
	/// directions in one frame.
	/// </summary>
	public void levelsel(){
		Rect titleLevelRect = levelSelectTitleTexture.GetScreenRect();
		GUI.Label(titleLevelRect, levelSelectTitleTexture.texture);
		
		Rect selectLevelBackRect = backTexture.GetScreenRect();		
		if(GUI.Button(selectLevelBackRect,backTexture.texture) || GetSwipe("Back")){
			carsel.whichlevel--;
			carsel.levelselections();
		}
		
		Rect selectLevelRect = nextTexture.GetScreenRect();		
		if(GUI.Button(selectLevelRect,nextTexture.texture) || GetSwipe("Next")){
			carsel.whichlevel++;
			carsel.levelselections();
		}

		// Race is offered when debug is on, any level purchase is stored, or the level falls
		// within the unlocked count; with Level unlock at 2, levels 1 and 2 pass, since 0 < 2 and
		// 1 < 2, but level 3 does not.
		int levelsAvailable = PlayerPrefs.GetInt("Level unlock", 1);
		int purchasedLevels = PlayerPrefs.GetInt("PurchasedLevels", 0);
		if (Globals.debug || purchasedLevels != 0 || (carsel.whichlevel-1) < levelsAvailable){
			Rect levelRaceRect = raceTexture.GetScreenRect();
			if(GUI.Button(levelRaceRect,raceTexture.texture)){
				
				// The one-based level number becomes the scene build index that load streams and
				// opens, and the camera moves to the loading target.
				load.whichlevel = carsel.whichlevel;
				load.start = true;
				levelselection = false;
				carsel.setLoading();
			}
		}	
		
		// The buy button shows only while no level purchase is stored, and pressing it only logs a
		// message.
		if (purchasedLevels == 0){			
			Rect buyRect = buyTexture.GetScreenRect();
			if (GUI.Button(buyRect, buyTexture.texture)){
				print("Purchasing all levels");
                if (isLiteVersion == true)
                {
                    Debug.Log("DEBUG android IAB purchase alllevels");
                }
                else
                {
                    Debug.Log("DEBUG android IAB purchase alllevelsfull");
                }
			}
		}
			
		Rect mainMenuRect = mainMenuTexture.GetScreenRect();
		if(GUI.Button(mainMenuRect,mainMenuTexture.texture)){
			carsel.setmainmenu();
			maindisplay = true;
			levelselection = false;						
		}
	}
	
	/// <summary>
	/// Bike selection uses the same wrap-and-retarget steps as levelsel, but through whichcar and
	/// carselections.
	/// </summary>
	public void selection(){	
		Rect selectBikeBackRect = backTexture.GetScreenRect();		
		if(GUI.Button(selectBikeBackRect,backTexture.texture) || GetSwipe("Back")){
			carsel.whichcar--;
			carsel.carselections();
		}
		
		Rect selectBikeRect = nextTexture.GetScreenRect();		
		if(GUI.Button(selectBikeRect,nextTexture.texture) || GetSwipe("Next")){
			carsel.whichcar++;
			carsel.carselections();
		}
		
		// Bike i is unlocked when stored XP reaches bikeUnlockXP[i - 1]; with thresholds {0, 500,
		// 1500} and 700 XP, bikes 1 and 2 offer the select-level button and bike 3 does not.
		int unlockXP = bikeUnlockXP[carsel.whichcar-1];
		int purchasedBikes = PlayerPrefs.GetInt("PurchasedBikes", 0);
		if ( Globals.debug || purchasedBikes != 0 || PlayerPrefs.GetInt("Player XP") >= unlockXP){			
			Rect bikeRaceRect = selectLevelTexture.GetScreenRect();
			if(GUI.Button(bikeRaceRect,selectLevelTexture.texture)){		
				// Moving on starts level selection at level 1 and stores the chosen bike as a
				// one-based number under selectedRider.
				carsel.whichlevel = 1;				
				carsel.levelselections();
				levelselection = true;
				carselection = false;	
				PlayerPrefs.SetInt("selectedRider", carsel.whichcar);
			}
		}		
		
		// Shown only while no bike purchase is stored; pressing it only logs a message.
		if (purchasedBikes == 0){
			Rect buyRect = buyTexture.GetScreenRect();
			if (GUI.Button(buyRect, buyTexture.texture)){
				print("Purchasing all bikes");
				if (isLiteVersion == true)
				{
					Debug.Log("DEBUG android IAB purchase allbikes");
				}
				else
				{
					Debug.Log("DEBUG android IAB purchase allbikesfull");
				}
			}				
		}
		
		Rect mainMenuRect = mainMenuTexture.GetScreenRect();
		if(GUI.Button(mainMenuRect,mainMenuTexture.texture)){
			carsel.setmainmenu();
			maindisplay = true;
			carselection = false;				
		}
	}	

	/// <summary>
	/// All help pages are drawn in array order in one pass, so a later page overlaps an earlier one
	/// where they share space.
	/// </summary>
	public void help(){
		
		for (int i = 0; i < helpTextures.Length; i++)
		{
			GUITexture helpPage = helpTextures[i];
			Rect tutScreenRect = helpPage.GetScreenRect();
			GUI.Label(tutScreenRect, helpPage.texture);
		}
		
		Rect mainMenuRect = mainMenuTexture.GetScreenRect();
		if(GUI.Button(mainMenuRect,mainMenuTexture.texture)){
			helpdisplay = false;
		}
		
	}
	
	/// <summary>
	/// The back button clears only creditsDisplay, returning to the other options list.
	/// </summary>
	public void credits(){

		Rect creditsScreenRect = creditsMenuTexture.GetScreenRect();
		GUI.Label(creditsScreenRect, creditsMenuTexture.texture);
			
		Rect mainMenuRect = mainMenuTexture.GetScreenRect();
		if(GUI.Button(mainMenuRect,mainMenuTexture.texture)){
			creditsDisplay = false;
		}
	}
		
	/// <summary>
	/// Each choice applies its quality level immediately, stores the code that Start maps back on
	/// the next launch, and closes the panel.
	/// </summary>
	public void options(){
	    Rect highQualityRect = highQualityTexture.GetScreenRect();	
		if (GUI.Button(highQualityRect,highQualityTexture.texture)){			
			QualitySettings.SetQualityLevel(4);
			PlayerPrefs.SetInt("Quality",3);
			optiondisplay = false;
		}
	    Rect mediumQualityRect = mediumQualityTexture.GetScreenRect();		
		if (GUI.Button(mediumQualityRect,mediumQualityTexture.texture)){
			QualitySettings.SetQualityLevel(3);
			PlayerPrefs.SetInt("Quality",2);
			optiondisplay = false;
		}
		
	    Rect lowQualityRect = lowQualityTexture.GetScreenRect();		
		if (GUI.Button(lowQualityRect,lowQualityTexture.texture)){			
			QualitySettings.SetQualityLevel(0);
			PlayerPrefs.SetInt("Quality",1);
			optiondisplay = false;
		}
		
		Rect backRect = mainMenuTexture.GetScreenRect();
		if (GUI.Button(backRect,mainMenuTexture.texture)){
			optiondisplay = false;
		}

	}	
	
	/// <summary>
	/// Turns one group of textures on or off; the main menu texture belongs to several groups, and
	/// a state outside the five constants changes nothing.
	/// </summary>
	public void EnableGUITextures(int state, bool enable){
		switch (state){
			case mainState:
				playGameTexture.enabled = enable;
				optionsTexture.enabled = enable;
				helpTexture.enabled = enable;
				if (shareTexture)
					shareTexture.enabled = enable;
				if (achievementsTexture)
					achievementsTexture.enabled = enable;
				break;
			case optionsState:
				highQualityTexture.enabled = enable; 
				mediumQualityTexture.enabled = enable;
				lowQualityTexture.enabled = enable;
				mainMenuTexture.enabled = enable;
				break;
			case helpState:
				mainMenuTexture.enabled = enable;
				for(int i = 0; i < helpTextures.Length; i++)
				{
					helpTextures[i].enabled = enable;
				}
				break;
			case bikeSelectState:
				backTexture.enabled = enable;
				nextTexture.enabled = enable;
				selectLevelTexture.enabled = enable;
				mainMenuTexture.enabled = enable;
				break;
			case levelSelectState:
				levelSelectTitleTexture.enabled = enable;
				backTexture.enabled = enable;
				nextTexture.enabled = enable;
				raceTexture.enabled = enable;
				mainMenuTexture.enabled = enable;
				break;
		}
	}	
	
	// Returns true if player swipes horizontally in specified direction. OnGUI runs for several
	// events each frame, so a swipe is reported once per frame.
	public bool GetSwipe(string dir) {
		
		// Once a swipe has been reported in this frame, every later call in the same frame returns
		// false, whichever direction it asks for. A move that fails the length or direction test
		// leaves swipeFrame unchanged.
		if (Input.touchCount > 0 && swipeFrame != Time.frameCount) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				//We check if the swipe is longer than swipeDistance.
				float swipeSqrLength = Input.GetTouch(0).deltaPosition.sqrMagnitude;
				// Squared lengths are compared, which avoids a square root; with swipeDistance 1
				// any frame delta longer than one pixel qualifies.
				if(swipeSqrLength > Mathf.Pow(swipeDistance, 2)){
					// A leftward drag, with negative x, counts as Next and a rightward drag counts
					// as Back.
					if("Next" == dir) {
						if (Input.GetTouch(0).deltaPosition.x < 0){
							swipeFrame = Time.frameCount;
							return true;
						}
					}
					
					if("Back" == dir) {
						if (Input.GetTouch(0).deltaPosition.x > 0){
							swipeFrame = Time.frameCount;
							return true;
						}
					}
				}
			}
		}
		return false;
	}	
}
