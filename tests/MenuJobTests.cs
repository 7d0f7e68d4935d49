using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

/// One test per menu job (M1–M13 in JOBS.md), each run the way a player runs the menu (scene 0).
public class MenuJobTests
{
	/// <summary>
	/// A null result means no object of that name can be found, which is how the tests check that a
	/// model or padlock is gone.
	/// </summary>
	static GameObject Obj(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Commands run in the order given, and the Session is returned so a test can go on sending
	/// commands after them.
	/// </summary>
	static Session Menu(params string[] commands)
	{
		var s = new Session();
		foreach (string c in commands) s.Do(c);
		return s;
	}

	[Fact]
	public void M1_ScreensSwitchAndButtonsActOnTheirTargets()
	{
		var s = Menu("frames 5");
		string main = s.Do("show");
		Assert.Contains("screens: Main Screen", main);
		Assert.DoesNotContain("GAME CENTER", main);
		Assert.Contains("NEW TRACKS EVERY MONTH!", main);
		s.Do("click News Button");
		Assert.DoesNotContain("NEW TRACKS", s.Do("show"));
		s.Do("click Options Button");
		string options = s.Do("show");
		Assert.Contains("screens: Options Screen", options);
		Assert.Contains("banner: shown", options);
		Assert.DoesNotContain("A GAME BY THE STUDIO", options);
		s.Do("click Music Button");
		// The whole show text must stay the same, so the Music button changes nothing that the
		// show text reports.
		Assert.Equal(options, s.Do("show"));
		s.Do("click Credits Button");
		Assert.Contains("A GAME BY THE STUDIO", s.Do("show"));
		s.Do("click Options Back Button");
		Assert.Contains("NEW TRACKS EVERY MONTH!", s.Do("show"));
		s.Do("click Store Button");
		Assert.DoesNotContain("RESTORE PURCHASES", s.Do("show"));
		Assert.Null(Obj("Menu Model"));
		s.Do("click Store Back Button");
		Assert.NotNull(Obj("Menu Model"));
		s.Do("click Play Button");
		s.Do("click Start Button");
		// Exactly one line of the show text may contain a tip.
		Assert.Single(s.Do("show").Split('\n'), l => l.Contains("TIP:"));
		// Reloads the menu scene so that the Quit button on the main screen can be reached again.
		s.Do("load 0");
		s.Do("click Quit Button");
		Assert.Contains("quit requested", s.Do("show"));
	}

	[Fact]
	public void M2_MenuStartUpStartsTheServicesAndWritesTheStats()
	{
		var s = new Session();
		// These three values are set before the first frame; the asserts below expect start-up to
		// put selectedLevel back to 1 and timeScale back to 1, and to keep the saved quality of 0.
		PlayerPrefs.SetInt("selectedLevel", 99);
		ACPrefsManager.SetQuality(0);
		Time.timeScale = 0;
		s.Do("frames 2");
		Assert.NotNull(GoogleIAB.PublicKey);
		Assert.Single(EtceteraAndroid.ReviewRequests);
		Assert.True(FlurryAndroid.SessionStarted);
		Assert.NotNull(AdMobAndroid.PublisherId);
		Assert.True(AdMobAndroid.InterstitialRequested);
		Assert.Equal(10, PlayerPrefs.GetInt("r_sta"));
		Assert.Equal(7, PlayerPrefs.GetInt("b_nit"));
		Assert.Equal(1, PlayerPrefs.GetInt("selectedLevel"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		s.Do("key escape");
		Assert.Contains("quit requested", s.Do("show"));
	}

	[Fact]
	public void M3_TrackChoiceStepsTheTrackAndLocksTrack3ForFreePlayers()
	{
		var s = new Session();
		// A best score is stored for track 2, so one Next click from track 1 should show 1234.
		ACPrefsManager.SetScore(2, 1234);
		s.Do("click Play Button");
		s.Do("click Next Track Button");
		string shown = s.Do("show");
		Assert.Contains("Track Label: #2  HIGHWAY AT NIGHT\\n~MEDIUM~", shown);
		Assert.Contains("Best Score Label: BEST SCORE:\\n1234", shown);
		Assert.Equal("Level2Night", Obj("Preview").GetComponent<UITexture>().mainTexture.name);
		Assert.DoesNotContain("BUY FULL VERSION TO UNLOCK", shown);
		// The second Next click moves to track 3, which is locked for free players: a padlock
		// appears and the start background turns gray.
		s.Do("click Next Track Button");
		Assert.Contains("BUY FULL VERSION TO UNLOCK", s.Do("show"));
		Assert.NotNull(Obj("Start Padlock"));
		Assert.Equal(Color.gray, Obj("Start Button Background").GetComponent<UISprite>().color);
		// Start on a locked track leaves the player on the Track Screen.
		s.Do("click Start Button");
		Assert.Contains("screens: Track Screen", s.Do("show"));
	}

	[Fact]
	public void M4_PlayGoesToSinglePlayerOrTheLobbies()
	{
		var s = Menu("click Play Button", "click Start Button");
		Assert.Contains("screens: Single Player Screen", s.Do("show"));
		Assert.False(Constant.isMultiplayer);
		// The menu is loaded again so the online choice starts from the main screen.
		s.Do("load 0");
		s.Do("click Online Button");
		s.Do("click Start Button");
		Assert.Contains("screens: Wi-Fi Lobby Screen", s.Do("show"));
		Assert.True(Constant.isMultiplayer && !Constant.isThisBluetoothPlay);
		s.Do("click Bluetooth Button");
		Assert.Contains("screens: Bluetooth Lobby Screen", s.Do("show"));
		Assert.True(Constant.isThisBluetoothPlay);
		s.Do("click Disconnect Bluetooth Button");
		Assert.Contains("screens: Bluetooth Lobby Screen", s.Do("show"));
		Assert.Contains("Log: Disconnected from bluetooth", Debug.Logs);
		s.Do("click Wi-Fi Button");
		Assert.Contains("screens: Wi-Fi Lobby Screen", s.Do("show"));
		Assert.False(Constant.isThisBluetoothPlay);
	}

	[Fact]
	public void M5_LoadingScreenLoadsTheTrackWithAFullScreenAdForFreePlayers()
	{
		// The Race button asks for the track scene, and a load only happens at the end of a frame,
		// so two frames are run before checking the scene.
		var s = Menu("click Play Button", "frames 3", "click Start Button", "click Race Button", "frames 2");
		string shown = s.Do("show");
		Assert.Contains("scene: Level 1 (1)", shown);
		Assert.Contains("banner: hidden, full-screen ads shown: 1", shown);
		// every behaviour the race's start makes is started before the frame's updates
		Assert.Empty(UnityHost.Errors);
	}

	/// Track 5 is "Level 3" and needs download; a free player reaches it with NEXT LEVEL after winning track 4. It is
	/// fetched from LEVELS_HOST (a local server here), or the failure message stays when the bundle is missing.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void M5_DownloadableTrackIsFetchedFromTheLevelsHost(bool bundleThere)
	{
		// Binding port 0 lets the system pick a free port; the probe is stopped so that
		// HttpListener can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var server = new HttpListener();
		var asked = new List<string>();
		try
		{
			// HttpListener prefixes must end with a slash.
			server.Prefixes.Add("http://127.0.0.1:" + port + "/levels/");
			server.Start();
			// Records each path asked for and answers ".txt" requests with "3" and all others with
			// "BUNDLE". When the bundle is meant to be missing, ".unity3d" requests get a 404, and
			// the body is still written. The catch ends the loop when the listener is stopped in
			// the finally block.
			new Thread(() =>
			{
				try
				{
					while (server.IsListening)
					{
						HttpListenerContext c = server.GetContext();
						lock (asked) asked.Add(c.Request.Url.LocalPath);
						if (!bundleThere && c.Request.Url.LocalPath.EndsWith(".unity3d")) c.Response.StatusCode = 404;
						byte[] body = System.Text.Encoding.UTF8.GetBytes(c.Request.Url.LocalPath.EndsWith(".txt") ? "3" : "BUNDLE");
						c.Response.OutputStream.Write(body, 0, body.Length);
						c.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			// Cleared again in the finally block so that other tests do not download from this
			// server.
			Environment.SetEnvironmentVariable("LEVELS_HOST", "http://127.0.0.1:" + port + "/levels/");
			var s = RaceTests.Race(4);
			RaceTests.Gas(s);
			string shown = "";
			// Checks after each simulated second, for at most 120 seconds, until the race is won.
			for (int i = 0; i < 120 && !shown.Contains("GAME WON"); i++) { s.Do("seconds 1"); shown = s.Do("show"); }
			Assert.Contains("GAME WON", shown);
			s.Do("seconds 6");                      // the end screen's buttons come back
			s.Do("click RightButton");              // NEXT LEVEL: track 5
			var seen = new List<string>();
			// The download runs on a background task, so each pass sleeps 10 ms of real time, runs
			// one frame and keeps that frame's output together with the show text. Polling stops
			// at the first entry that shows the Level 3 scene or the failure text, or after 500
			// passes.
			for (int i = 0; i < 500 && !seen.Any(x => x.StartsWith("scene: Level 3") || x.Contains("CAN'T")); i++) { Thread.Sleep(10); seen.Add(s.Do("frames 1") + s.Do("show")); }
			// After the first frame the download is still in progress.
			Assert.Contains("RightButton Label: DOWNLOADING...", seen.First());
			if (bundleThere)
			{
				Assert.Contains(seen, x => x.Contains("RightButton Label: LOADING..."));
				// Because the loop stops at the first match, the last entry is the one where the
				// scene changed.
				Assert.StartsWith("scene: Level 3 (3)", seen.Last());
			}
			else
			{
				Assert.Contains("RightButton Label: CAN'T DOWNLOAD. EXIT GAME AND RETRY.", seen.Last());
				// A further second keeps the failure message, and the scene stays on Level 4, so
				// no load happens.
				s.Do("seconds 1");
				shown = s.Do("show");
				Assert.Contains("RightButton Label: CAN'T DOWNLOAD. EXIT GAME AND RETRY.", shown);
				Assert.StartsWith("scene: Level 4 (4)", shown);
			}
			// In both cases the ".txt" file is asked for first and then the bundle, each exactly
			// once.
			Assert.Equal(new[] { "/levels/Android/Level 3.txt", "/levels/Android/Level 3.unity3d" }, asked);
		}
		finally { Environment.SetEnvironmentVariable("LEVELS_HOST", null); if (server.IsListening) server.Stop(); server.Close(); }
	}

	[Fact]
	public void M6_RiderLookStepsSavesAndShowsTheChoices()
	{
		// Reaches the bike part of the customize screens; one click of the Bike button steps the
		// skin to 1.
		var s = Menu("click Play Button", "click Start Button", "click Customize Button", "click Bike Button");
		string shown = s.Do("show");
		Assert.Contains("Skin Lock Label: UNLOCK AT 1500 POINTS", shown);
		Assert.Contains("Skin Part Label: CHANGE BIKE", shown);
		Assert.Equal(1, PlayerPrefs.GetInt("BikeSkin"));
		Assert.Contains("layer Hidden", s.Do("show Bike 2"));
		Assert.Contains("animation: MUZ_mountBike", s.Do("show Bike Rig"));
		Assert.Equal("MUZ Description", Obj("Bike Description").GetComponent<UITexture>().mainTexture.name);
		Assert.NotNull(Obj("Bike Padlock"));
		s.Do("click Rider Next Button");
		Assert.Contains("screens: Rider Screen", s.Do("show"));
		// The score is raised and a frame is run so the screen picks up the new score before the
		// helmet is stepped.
		ACPrefsManager.SetScore(4000);
		s.Do("frames 1");
		for (int i = 0; i < 4; i++) s.Do("click Helmet Button");
		shown = s.Do("show");
		Assert.Contains("Skin Lock Label: MUST BUY FULL VERSION TO UNLOCK THIS ITEM", shown);
		Assert.Contains("Skin Part Label: BRAIN BUCKET", shown);
		Assert.Contains("layer Default", s.Do("show Bike 2"));
		// The fifth click moves off the full-version-only helmet, and HelmetColor is saved as 1.
		s.Do("click Helmet Button");
		Assert.Equal(1, PlayerPrefs.GetInt("HelmetColor"));
		Assert.NotNull(Obj("Helmet"));
		s.Do("click Rider Next Button");
		Assert.Contains("screens: Weapons Screen", s.Do("show"));
	}

	[Fact]
	public void M7_WeaponChoiceLocksAndResets()
	{
		var s = Menu("click Play Button", "click Start Button", "click Customize Button", "click Rider Next Button");
		Assert.NotNull(Obj("Rider Weapon 1"));
		Assert.NotNull(Obj("Bike Guns 1"));
		s.Do("click Rider Weapon Button");
		string shown = s.Do("show");
		Assert.Contains("Weapon Lock Label: UNLOCK AT 800 POINTS", shown);
		Assert.Contains("Weapon Part Label: RIDER WEAPON", shown);
		// With a locked weapon chosen, Next keeps the player on the Weapons Screen.
		s.Do("click Weapons Next Button");
		Assert.Contains("screens: Weapons Screen", s.Do("show"));
		s.Do("click Weapons Back Button");
		// Going back puts the saved weapon back to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerWeapon"));
		s.Do("click Rider Next Button");
		s.Do("click Weapons Next Button");
		Assert.Contains("screens: Single Player Screen", s.Do("show"));
		Assert.Null(Obj("Menu Model"));
	}

	[Fact]
	public void M8_OptionsCycleQualityAndToggleFx()
	{
		var s = new Session();
		PlayerPrefs.SetInt("RiderSkin", 3);
		s.Do("click Options Button");
		// Opening Options is expected to reset the saved rider skin from 3 to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("RiderSkin"));
		Assert.Contains("QUALITY IS MED", s.Do("show"));
		// This click comes right after the screen opens and leaves the quality as it was. After 10
		// frames the clicks step MED, then HIGH (quality level 2), then LOW.
		s.Do("click Quality Button");
		Assert.Contains("QUALITY IS MED", s.Do("show"));
		s.Do("frames 10");
		s.Do("click Quality Button");
		Assert.Contains("QUALITY IS HIGH", s.Do("show"));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		s.Do("frames 10");
		s.Do("click Quality Button");
		Assert.Contains("QUALITY IS LOW", s.Do("show"));
		Assert.Contains("TURN FX OFF", s.Do("show"));
		s.Do("click FX Button");
		Assert.Contains("TURN FX ON", s.Do("show"));
		Assert.Equal(0, PlayerPrefs.GetInt("FXEnabled"));
	}

	[Fact]
	public void M9_ScoreAndFullVersionLabels()
	{
		var s = new Session();
		ACPrefsManager.SetScore(1234);
		s.Do("frames 1");
		string shown = s.Do("show");
		Assert.Contains("Score Label: CAREER SCORE:\\n1234", shown);
		Assert.Contains("Unlock Button Label: UNLOCK ALL", shown);
	}

	[Fact]
	public void M10_BuyingStaysUnpaidUntilTheStoreSaysPurchased()
	{
		// A click made at start-up sends no purchase request; the same click after 10 frames does.
		var s = Menu("click Unlock Button");
		Assert.Empty(GoogleIAB.PurchaseRequests);
		s.Do("frames 10");
		s.Do("click Unlock Button");
		s.Do("frames 5");
		Assert.Equal(new[] { "rsf3fullversion" }, GoogleIAB.PurchaseRequests);
		// A purchase request alone does not unlock the game; the store's success callback must
		// arrive first.
		Assert.False(ACPrefsManager.GetFullVersion());
		Assert.Contains("UNLOCK ALL", s.Do("show"));
		s.Do("click Store Button");
		s.Do("click Buy Button");
		Assert.Equal(2, GoogleIAB.PurchaseRequests.Count);
		Assert.Contains("screens: Main Screen", s.Do("show"));
		// Acts as the store reporting a completed purchase of the full version.
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "rsf3fullversion", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		s.Do("frames 1");
		Assert.True(ACPrefsManager.GetFullVersion());
		Assert.DoesNotContain("UNLOCK ALL", s.Do("show"));
	}

	[Fact]
	public void M11_BannerWaitsForTheAlertAndFullScreenAdShowsForFreePlayers()
	{
		// Play opens the track tutorial alert, and the banner stays hidden until that alert is
		// answered.
		var s = Menu("click Play Button");
		Assert.NotNull(EtceteraAndroid.CurrentAlert);
		s.Do("seconds 0.5");
		Assert.Contains("banner: hidden", s.Do("show"));
		s.Do("alert Okay");
		Assert.Contains("banner: shown", s.Do("show"));
		s.Do("click Start Button");
		Assert.Contains("banner: hidden", s.Do("show"));
		// After the menu is loaded again, the banner is still hidden at 0.05 s and shown by 0.15
		// s.
		s.Do("load 0");
		s.Do("seconds 0.05");
		Assert.Contains("banner: hidden", s.Do("show"));
		s.Do("seconds 0.1");
		Assert.Contains("banner: shown", s.Do("show"));
		s.Do("click Options Button");
		Assert.Contains("full-screen ads shown: 1", s.Do("show"));
	}

	[Fact]
	public void M12_TrackTutorialShowsOnceAndOnClick()
	{
		var s = Menu("click Play Button");
		// The tutorial appears on the first visit only; later it opens through the Help button.
		Assert.Contains("alert: <Alert> CHOOSE A TRACK", s.Do("show"));
		s.Do("alert Okay");
		s.Do("click Track Back Button");
		s.Do("click Play Button");
		Assert.DoesNotContain("alert:", s.Do("show"));
		s.Do("click Track Help Button");
		Assert.Contains("alert: <Alert> CHOOSE A TRACK", s.Do("show"));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void M8_M12_InTheRaceHelpReopensTheTutorialAndEffectsFollowFx(int fx, bool effectShown)
	{
		var s = new Session();
		// Set before the race scene loads, so the race reads the chosen FX setting.
		PlayerPrefs.SetInt("FXEnabled", fx);
		s.Do("load 1");
		s.Do("frames 2");
		Assert.Contains("TutorialOverlay", s.Do("show"));
		s.Do("click TutorialExit");
		s.Do("click HelpButton");
		s.Do("frames 2");
		Assert.Contains("TutorialOverlay", s.Do("show"));
		s.Do("click RightButton");                  // blocked while the tutorial covers the pause buttons
		s.Do("frames 1");
		Assert.Equal(0f, Time.timeScale);
		s.Do("click TutorialExit");
		Assert.DoesNotContain("TutorialOverlay", s.Do("show"));
		s.Do("click RightButton");                  // RESUME, clickable again
		s.Do("frames 1");
		Assert.Equal(1f, Time.timeScale);
		// The rider starts 3 units behind the first waypoint and moves at 30 units per second, so
		// it reaches the waypoint in 0.1 s. That is 6 frames if a frame is 1/60 s, as in
		// UnityHost.RunFrames' default, so 12 frames leave room to spare.
		s.Do("seconds 3.1");
		GameObject wp = Obj("Waypoint 0"), rider = GameObject.FindWithTag("player");
		rider.transform.position = wp.transform.position - wp.transform.forward * 3f;
		rider.rigidbody.velocity = wp.transform.forward * 30f;
		s.Do("frames 12");
		// A checkpoint effect copy exists only when FX is on.
		Assert.Equal(effectShown, Obj("CheckpointEffect(Clone)") != null);
	}

	[Fact]
	public void M13_LinksOpenTheirUrls()
	{
		var s = Menu("click Website Button");
		Assert.Contains("url: http://127.0.0.1/website", s.Do("show"));
		// Releasing the Rate button opens nothing, so the last URL stays the website; pressing it
		// opens the store link. The "\n" in the check makes sure the line ends there.
		s.Do("release Rate Button");
		Assert.Contains("url: http://127.0.0.1/website", s.Do("show"));
		s.Do("press Rate Button");
		Assert.Contains("url: market://details?id=game\n", s.Do("show"));
	}
}
