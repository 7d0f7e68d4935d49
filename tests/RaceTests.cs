using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The race scene ("Level N"): start, riding, laps and score, pause and end screens (R1, R2, R3, R8).
public class RaceTests
{
	/// A race on the selected track, tutorial closed, countdown over.
	internal static Session Race(int track = 1, int quality = 2)
	{
		var s = new Session();
		PlayerPrefs.SetInt("selectedLevel", track);
		ACPrefsManager.SetQuality(quality);
		PlayerPrefs.SetInt("OverlayTutorial", 1);
		s.Do("load " + LevelMapBase(track));
		s.Do("seconds 3.1");
		return s;
	}

	static int LevelMapBase(int track) { return track == 2 ? 2 : track == 4 ? 4 : 1; }

	static GameObject Rider() { return GameObject.FindWithTag("player"); }
	static ranking Ranking() { return GameObject.Find("LevelControl").GetComponent<ranking>(); }
	static Vector3 Waypoint(int i) { return GameObject.Find("Waypoint " + i).transform.position; }

	/// Holds the slider pushed up: gas.
	internal static void Gas(Session s) { s.Do("press SliderButton"); s.Do("drag 0.8 -0.1"); }

	/// Puts the rider just before waypoint i, riding along the track.
	static void Before(int i)
	{
		GameObject wp = GameObject.Find("Waypoint " + i);
		Rider().transform.position = wp.transform.position - wp.transform.forward * 3f;
		Rider().transform.rotation = wp.transform.rotation;
		Rider().rigidbody.velocity = wp.transform.forward * 30f;
	}

	[Fact]
	public void R1_RaceStartsAtRespawnWithTutorialCountdownAndPickups()
	{
		var s = new Session();
		s.Do("load 1");
		s.Do("frames 2");
		string first = s.Do("show");
		Assert.Contains("TutorialOverlay", first);
		Assert.Contains("PAUSE", first);
		s.Do("click TutorialExit");
		s.Do("click RightButton");
		Assert.Contains("Countdown", s.Do("show"));
		Assert.True(Ranking().IsDoingCountdown());
		Assert.Equal(GameObject.FindWithTag("Respawn").transform.position.z, Rider().transform.position.z, 1);
		Assert.Equal(Rider().transform, GameObject.Find("Main Camera").GetComponent<SpawnAndFollow>().target.root);
		Assert.Equal(12, Object.FindObjectsOfType<PowerupSpawner>().Length);
		s.Do("seconds 3.1");
		Assert.False(Ranking().IsDoingCountdown());
		Assert.Contains("banner: hidden", s.Do("show"));
		// the tutorial shows once; at low quality no pickups are placed
		ACPrefsManager.SetQuality(0);
		s.Do("load 1");
		s.Do("frames 2");
		Assert.DoesNotContain("TutorialOverlay", s.Do("show"));
		Assert.Empty(Object.FindObjectsOfType<PowerupSpawner>());
	}

	[Fact]
	public void R1_MirroredTrackRunsItsWaypointsReversed()
	{
		var s = Race(1);
		Vector3 last = Waypoint(15);
		PlayerPrefs.SetInt("selectedLevel", 3);   // "CITY CIRCUIT REVERSED" on Level 1
		s.Do("click PauseButton");
		s.Do("click MiddleButton");                 // RESTART loads the selected track
		s.Do("frames 3");
		Assert.Contains("scene: Level 1", s.Do("show"));
		Assert.Equal(last, Waypoint(0));
		// the turned waypoints count the laps the other way round
		s.Do("seconds 3.1");
		Gas(s);
		s.Do("seconds 18");
		Assert.Contains("LAP 2/3", s.Do("show"));
	}

	[Fact]
	public void R2_SliderDrivesBrakesAndKeysPutTheBikeBack()
	{
		var s = Race();
		s.Do("press SliderButton");
		s.Do("frames 2");
		Assert.Equal(-0.4f, GameObject.Find("SliderButton").transform.position.y, 3);   // a touch leaves it at rest
		s.Do("drag 0.8 -0.1");
		s.Do("seconds 3");
		Rigidbody body = Rider().rigidbody;
		float speed = body.velocity.z;
		Assert.True(speed > 10f && Rider().transform.position.z > 20f, "gas drives the bike along the road");
		s.Do("tilt 0.6 0 0");                       // the phone tilted right steers right
		s.Do("seconds 0.5");
		Assert.InRange(Rider().transform.eulerAngles.y, 5f, 90f);
		s.Do("tilt 0 0 0");
		s.Do("drag 0.8 -0.7");                      // pulled down: brake
		s.Do("seconds 1");
		Assert.True(body.velocity.z < speed);
		Assert.True(Rider().GetComponentInChildren<BrakeLights>().leftBrakeLight.enabled);
		s.Do("release SliderButton");
		// the camera button dragged up gives the high view
		s.Do("press CameraButton");
		s.Do("drag -0.8 0.1");
		s.Do("frames 2");
		Assert.Equal("Camera High", GameObject.Find("Main Camera").GetComponent<SpawnAndFollow>().target.name);
		s.Do("release CameraButton");
		// "j" puts the bike back on the track at its next waypoint
		Rider().transform.position = new Vector3(60f, 0.6f, 60f);
		s.Do("key j");
		Assert.Equal(Waypoint(1).x, Rider().transform.position.x, 1);
	}

	[Fact]
	public void R2_InTheAirTheBikeNeitherSteersNorSpeedsUp()
	{
		var s = Race();
		Gas(s);
		s.Do("seconds 1");
		Rider().transform.position += Vector3.up * 8f;
		s.Do("frames 2");
		float speed = Rider().rigidbody.velocity.z;
		s.Do("tilt 0.6 0 0");
		s.Do("frames 12");
		Assert.Equal(0f, Rider().transform.eulerAngles.y, 3);
		Assert.True(Rider().rigidbody.velocity.z <= speed);
	}

	[Fact]
	public void R2_TheBikeReachesTheSameSpeedAtSixtyAndFiftyFramesASecond()
	{
		float[] speeds = new[] { 60, 50 }.Select(fps =>
		{
			var s = Race();
			s.Do("axis Vertical 1");
			UnityHost.RunFrames(2 * fps, 1f / fps);
			return Rider().rigidbody.velocity.z;
		}).ToArray();
		Assert.Equal(speeds[0], speeds[1], 3);
	}

	[Fact]
	public void R3_R8_HoldingGasRunsThreeLapsAndWins()
	{
		var s = Race();
		Gas(s);
		s.Do("release SliderButton");               // the slider stays up: gas held
		string hud = "";
		int lapTwo = 0, atFinish = -1;
		for (int i = 1; i < 80 && !hud.Contains("GAME WON"); i++)
		{
			// a second, frame by frame: the score at the finish line (the rider rides on until the end screen)
			for (int f = 0; f < 60; f++) { s.Do("frames 1"); if (atFinish < 0 && Ranking().GetLap() > 3) atFinish = Ranking().GetPlayerScore(); }
			hud = s.Do("show");
			if (hud.Contains("LAP 2/3") && lapTwo == 0) lapTwo = i;
			if (!hud.Contains("LAP 1/3")) Assert.Contains("RANK 1/3", hud);
		}
		Assert.InRange(lapTwo, 1, 18);              // lap 1 counts in one round of the circuit
		Assert.Contains("GAME WON", hud);
		int score = atFinish + 2000;
		Assert.Contains("SCORE: " + score, hud);
		Assert.Equal(score, ACPrefsManager.GetScore(1));
		Assert.Equal(score, ACPrefsManager.GetScore());
		s.Do("seconds 5");
		hud = s.Do("show");
		Assert.Contains("RESTART", hud);
		Assert.Contains("NEXT LEVEL", hud);
		s.Do("click RightButton");
		s.Do("frames 3");
		Assert.Contains("scene: Level 2", s.Do("show"));
	}

	/// Runs the rider through the given waypoints, a few frames at each.
	static void Pass(Session s, params int[] order)
	{
		foreach (int i in order) { Before(i); s.Do("frames 12"); }
	}

	[Fact]
	public void WaypointsCountOnlyInOrderAndCheckpointsScoreTheSecondsLeft()
	{
		var s = Race();
		Pass(s, 1);                                 // out of order: ignored
		Assert.Equal(0, Ranking().GetCheckpoints());
		Pass(s, 0, 0);                              // a checkpoint, and twice: counted once
		Assert.Equal(1, Ranking().GetCheckpoints());
		int score = Ranking().GetPlayerScore();
		Assert.InRange(score, 57, 59);              // the unused seconds of the 60
		Assert.Contains("SCORE " + score, s.Do("show"));
		Pass(s, 1, 2, 3);                           // no checkpoints among them
		Assert.Equal(score, Ranking().GetPlayerScore());
		Assert.Contains("RANK 1/3\\nLAP 1/3", s.Do("show"));
		Pass(s, Enumerable.Range(4, 12).ToArray());
		Assert.Contains("LAP 2/3", s.Do("show"));
	}

	[Theory]
	[InlineData(60, 2, 1000)]
	public void WinPointsFollowTheRankAgainstTheRival(int rivalWaypoints, int rank, int points)
	{
		var s = Race();
		PlayerPrefs.SetInt("selectedLevel", 5);     // the last track: no NEXT LEVEL
		typeof(ACComputerControl).GetField("currentWaypoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(GameObject.Find("Rival").GetComponent<ACComputerControl>(), rivalWaypoints);
		ACPrefsManager.SetScore(1, 100000);
		Pass(s, Enumerable.Range(0, 48).Select(i => i % 16).ToArray());
		Assert.Equal(rank, Ranking().GetPlayerPosition());
		s.Do("seconds 6");
		string hud = s.Do("show");
		int total = Ranking().GetPlayerScore() + points;
		Assert.Contains("GAME WON", hud);
		Assert.Contains("SCORE: " + total, hud);
		Assert.Equal(100000, ACPrefsManager.GetScore(1));   // no new best
		Assert.Equal(total, ACPrefsManager.GetScore());
		Assert.DoesNotContain("NEXT LEVEL", hud);
	}

	[Theory]
	[InlineData(1, "timeout", "Level 1")]
	[InlineData(4, "bounds", "Level 4")]
	public void GameOverShowsMainMenuAndRestartAfterFiveSeconds(int track, string how, string reloaded)
	{
		var s = Race(track);
		if (how == "bounds") { Rider().transform.position = GameObject.Find("bounds").transform.position; s.Do("frames 2"); }
		else { Ranking().m_fCheckpointTime = 0.5f; s.Do("seconds 1"); }
		string hud = s.Do("show");
		Assert.Contains("GAME OVER", hud);
		Assert.DoesNotContain("RESTART", hud);
		s.Do("seconds 5");
		hud = s.Do("show");
		Assert.Contains("MAIN MENU", hud);
		Assert.Contains("RESTART", hud);
		Assert.DoesNotContain("RESUME", hud);
		s.Do("click RightButton");
		s.Do("frames 3");
		Assert.Contains("scene: " + reloaded, s.Do("show"));
	}

	[Fact]
	public void PauseStopsTimeAndAudioResumesAndGoesToTheMenu()
	{
		var s = Race();
		s.Do("click PauseButton");
		s.Do("frames 2");
		string hud = s.Do("show");
		Assert.Contains("PAUSE", hud);
		Assert.Contains("MAIN MENU", hud);
		Assert.Contains("RESUME", hud);
		Assert.Contains("time scale: 0", hud);
		Assert.Contains("banner: shown", hud);
		Assert.True(AudioListener.pause);
		s.Do("click RightButton");
		s.Do("frames 2");
		Assert.DoesNotContain("PauseButtons", s.Do("show"));
		Assert.False(AudioListener.pause);
		s.Do("background on");
		Assert.Contains("PAUSE", s.Do("show"));
		s.Do("click LeftButton");
		s.Do("frames 3");
		Assert.Contains("scene: Main Menu (0)", s.Do("show"));
	}
}
