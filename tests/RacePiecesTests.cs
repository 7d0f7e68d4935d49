/*
 * Loads track 1's race scene through a Session, with quality and the bike weapon set first and the
 * tutorial overlay marked as seen. After the start, the tests drive the rider with axis and key
 * commands to check pickups, attacks, bonus weapons, crashes and respawns, rivals and traffic,
 * quality-dependent scenery and scene effects. Helpers read state back: the object tagged player,
 * counts of active objects by name prefix, and the score kept by the ranking component on
 * LevelControl. Most waits are timed to when the rider reaches a given object while riding on full
 * gas.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// The race jobs R4–R7, R9 and R10 through the host's race scene, and the rules they rest on.
public class RacePiecesTests
{
	/// Track 1 loaded, tutorial closed, countdown over.
	static Session Race(int quality = 1, int bikeWeapon = 0)
	{
		var s = new Session();
		// Quality and BikeWeapon are set before load 1, and OverlayTutorial 1 keeps the tutorial
		// from opening.
		ACPrefsManager.SetQuality(quality);
		PlayerPrefs.SetInt("BikeWeapon", bikeWeapon);
		PlayerPrefs.SetInt("OverlayTutorial", 1);
		s.Do("load 1");
		s.Do("seconds 3.1");
		return s;
	}

	static GameObject Rider() { return GameObject.FindWithTag("player"); }
	/// <summary>
	/// Only active objects count, so hidden life or nitro icons are left out.
	/// </summary>
	static int Shown(string prefix) { return UnityHost.Objects.Count(g => g.name.StartsWith(prefix) && g.activeInHierarchy); }
	static int Score() { return GameObject.Find("LevelControl").GetComponent<ranking>().playerScore; }
	/// Rides on the gas for 2.5 s, which brings the race's rival beside the rider, and returns that rival.
	static GameObject RideBesideARival(Session s)
	{
		s.Do("axis Vertical 1");
		s.Do("seconds 2.5");
		ACPlayer player = Rider().GetComponent<ACPlayer>();
		// Left is tried first; the result is null if no rival is on either side.
		return player.leftEnemy ?? player.rightEnemy;
	}

	[Fact]
	public void R4_PickupsOnTheWayGiveTheirEffectsAndAreUsedUp()
	{
		// On full gas: by 1.3 s the crate has cost health, which is full again at 2.0 s. By 2.8 s
		// the Extra Life is taken, so its collider is off, a fourth life icon shows, the rider is
		// invincible and its effect is spawned. By 3.3 s one nitro icon and the NitroButton show.
		// By 6.3 s the Extra Life is gone and a Stunt Nitro copy sits at the stunt trigger.
		var s = Race();
		s.Do("axis Vertical 1");
		s.Do("seconds 1.3");
		UISlider health = GameObject.Find("HealthBar").GetComponent<UISlider>();
		Assert.True(health.value < 1f);
		Assert.Contains("sound: smash", s.Do("show Smash Crate"));
		s.Do("seconds 0.7");
		Assert.Equal(1f, health.value);
		s.Do("seconds 0.8");
		var life = GameObject.Find("Extra Life");
		Assert.False(life.collider.enabled);
		Assert.Contains("sound: Extra Life Sound", s.Do("show Extra Life"));
		Assert.Equal(4, Shown("Life Icon"));
		Assert.True(Rider().GetComponentInChildren<ACAttack>().IsInvicible());
		Assert.NotNull(GameObject.Find("ExtraLifeEffect(Clone)"));
		s.Do("seconds 0.5");
		Assert.Equal(1, Shown("Nitro Icon"));
		Assert.NotNull(GameObject.Find("NitroButton"));
		s.Do("seconds 3");
		Assert.Null(GameObject.Find("Extra Life"));
		Assert.Contains("position " + new Vector3(5f, 1f, Scenes.StuntZ), s.Do("show Stunt Trigger/Stunt Nitro(Clone)"));
	}

	static int Powerups(bool showing)
	{
		// With showing false, every powerup copy counts; with true, only those with an active item
		// trigger child.
		return UnityHost.Objects.Count(g => g.name == "Powerup(Clone)" && (!showing || g.GetComponentsInChildren<ACItemTrigger>().Any(i => i.gameObject.activeSelf)));
	}

	[Fact]
	public void R4_PowerupsShowOnTheirLapAndGoAfterIt()
	{
		var s = Race();
		// At the start 12 powerups exist and 4 show. After one lap, ridden by placing the rider 3
		// m before each of the 16 waypoints at 30 m/s, 8 remain and a new 4 show.
		Assert.Equal(12, Powerups(false));
		Assert.Equal(4, Powerups(true));
		// the rider put just before each waypoint in turn, riding on
		for (int i = 0; i < 16; i++)
		{
			Transform wp = GameObject.Find("Waypoint " + i).transform;
			Rider().transform.position = wp.position - wp.forward * 3f;
			Rider().transform.rotation = wp.rotation;
			Rider().rigidbody.velocity = wp.forward * 30f;
			s.Do("frames 12");
		}
		Assert.Contains("LAP 2/3", s.Do("show"));
		Assert.Equal(8, Powerups(false));
		Assert.Equal(4, Powerups(true));
	}

	[Fact]
	public void R5_AttacksHitTheRivalBesideTheRiderUntilItCrashes()
	{
		var s = Race();
		GameObject beside = RideBesideARival(s);
		ACEnemy enemy = beside.GetComponentInChildren<ACEnemy>();
		UISlider bar = enemy.m_HealthBar.GetComponentInChildren<UISlider>();
		int score = Score();
		// Each x hit takes a third off the rival's health bar, and the first hit is worth 10
		// points. Three hits crash the rival and bring 70 points in all.
		s.Do("key x");
		s.Do("seconds 0.6");
		Assert.Equal(2f / 3f, bar.value, 3);
		Assert.Equal(score + 10, Score());
		s.Do("key x");
		s.Do("seconds 0.6");
		s.Do("key x");
		s.Do("seconds 0.6");
		Assert.True(enemy.HasCrashed());
		Assert.Equal(score + 70, Score());
		s.Do("key z");
		s.Do("seconds 1");
		// at most ten trick points a second, each a 200th of the bonus bar
		Assert.InRange(GameObject.Find("BonusBar").GetComponent<UISlider>().value, 0.005f, 0.05f);
	}

	[Theory]
	[InlineData(1, "GATLING GUN")]
	[InlineData(2, "FLAMETHROWER")]
	public void R5_AFullBonusBarArmsTheBikeWeaponToUnleash(int bikeWeapon, string weapon)
	{
		// With testBonusMode one trick fills the bar. The weapon name, the UnleashButton and four
		// Bonus copies show, and holding v spends the bar, firing bullets for weapon 1 or a flame
		// for weapon 2.
		var s = Race(1, bikeWeapon);
		// the game's own switch for testing bonus mode: a hundred points a trick point
		Rider().GetComponentInChildren<ACAttack>().testBonusMode = true;
		s.Do("axis Vertical 1");
		s.Do("seconds 1.5");
		s.Do("key z");
		s.Do("seconds 0.5");
		Assert.Contains(weapon, s.Do("show"));
		Assert.NotNull(GameObject.Find("UnleashButton"));
		Assert.Equal(4, new[] { 1, 2, 3, 4 }.Count(i => GameObject.Find("Bonus" + i + "(Clone)") != null));
		s.Do("key v down");
		s.Do("seconds 0.5");
		Assert.True(GameObject.Find("BonusBar").GetComponent<UISlider>().value < 1f);
		Assert.Equal(bikeWeapon == 1, GameObject.Find("Bullet(Clone)") != null);
		Assert.Equal(bikeWeapon == 2, GameObject.Find("Flame") != null);
	}

	[Fact]
	public void R5_TheBonusVisionShowsAgainWhenTheBarFillsAfterACrash()
	{
		var s = Race();
		Rider().GetComponentInChildren<ACAttack>().testBonusMode = true;
		s.Do("axis Vertical 1");
		s.Do("seconds 1.5");
		s.Do("key z");
		s.Do("seconds 0.5");
		Assert.Equal(1, Shown("BonusVision(Clone)"));
		s.Do("key k");
		s.Do("seconds 4.1");
		// The flag is set again on the respawned rider's ACAttack before the bar is filled a
		// second time, which must add a second active BonusVision.
		Rider().GetComponentInChildren<ACAttack>().testBonusMode = true;
		s.Do("seconds 1.5");
		s.Do("key z");
		s.Do("seconds 0.5");
		Assert.Equal(2, Shown("BonusVision(Clone)"));
	}

	[Fact]
	public void R6_ACrashThrowsTheRagdollsAndTheRiderRespawnsUntilTheLivesRunOut()
	{
		var s = Race();
		s.Do("axis Vertical 1");
		s.Do("seconds 2");
		float speed = Rider().rigidbody.velocity.magnitude;
		// The rider crashes with three lives: two icons remain, the player object is gone, and the
		// camera follows a ragdoll thrown at about four times the rider's speed. It is still gone
		// at 3.9 s and back by 4.1 s at z 15, with the camera target inside it. Two more crashes
		// leave no life and end the game.
		s.Do("key k");
		Assert.Equal(2, Shown("Life Icon"));
		Assert.Null(Rider());
		var follow = GameObject.Find("Main Camera").GetComponent<SpawnAndFollow>();
		Assert.True(follow.isTargetRagdolling);
		Rigidbody body = follow.targetLook.rigidbody;
		Assert.InRange(body.velocity.magnitude / speed, 3.9f, 4.1f);
		s.Do("seconds 3.9");
		Assert.Null(Rider());
		s.Do("seconds 0.2");
		Assert.NotNull(Rider());
		Assert.False(follow.isTargetRagdolling);
		Assert.Contains(follow.target, Rider().GetComponentsInChildren<Transform>());
		Assert.True(Vector3.Distance(new Vector3(0f, Rider().transform.position.y, 15f), Rider().transform.position) < 0.01f);
		s.Do("seconds 2");
		Assert.True(Rider().rigidbody.velocity.magnitude > 10f, "the respawned rider lands on its wheels and drives on");
		s.Do("axis Vertical 0");
		s.Do("key k");
		s.Do("seconds 4.1");
		s.Do("key k");
		Assert.Equal(0, Shown("Life Icon"));
		Assert.True(GameObject.Find("LevelControl").GetComponent<pauseMenu>().IsGameOver());
	}

	[Fact]
	public void R6_ARiderRespawnedWhilePausedRidesOnAfterResume()
	{
		var s = Race();
		// The crash comes half a second before the pause, and the rider reappears while paused.
		// After resuming and giving gas again, the score must rise within 7 s without errors.
		RaceTests.Gas(s);
		s.Do("seconds 2");
		s.Do("key k");
		s.Do("seconds 0.5");
		s.Do("click PauseButton");
		s.Do("seconds 6");
		Assert.NotNull(Rider());
		s.Do("click RightButton");
		s.Do("frames 1");
		RaceTests.Gas(s);
		int score = Score();
		s.Do("seconds 7");
		Assert.Empty(UnityHost.Errors);
		Assert.True(Score() > score, "the respawned rider rides on to the next checkpoint's points");
	}

	[Fact]
	public void R7_RivalsRaceForRankTheCopChasesTheCarWaitsThePedestrianFalls()
	{
		// At 1 s the rider ranks 3/3. After four seconds of gas the traffic car has not moved and
		// the cop is within 3 m. Three seconds later the rider leads, the car has moved, and the
		// pedestrian has been replaced by its ragdoll.
		var s = Race();
		s.Do("seconds 1");
		Assert.Contains("RANK 3/3", s.Do("show"));
		Vector3 car = GameObject.Find("Traffic Car").transform.position;
		s.Do("axis Vertical 1");
		s.Do("seconds 4");
		Assert.Equal(car, GameObject.Find("Traffic Car").transform.position);
		Assert.InRange(Vector3.Distance(GameObject.Find("Cop").transform.position, Rider().transform.position), 0f, 3f);
		s.Do("seconds 3");
		Assert.Contains("RANK 1/3", s.Do("show"));
		Assert.NotEqual(car, GameObject.Find("Traffic Car").transform.position);
		Assert.Null(GameObject.Find("Pedestrian"));
		Assert.NotNull(GameObject.Find("Pedestrian Ragdoll(Clone)"));
		// the rivals race on after lap 1: a crash in lap 2 drops the rider behind them
		s.Do("seconds 10");
		Assert.Contains("RANK 1/3\\nLAP 2/3", s.Do("show"));
		s.Do("key k");
		s.Do("seconds 2");
		Assert.Contains("RANK 3/3", s.Do("show"));
	}

	[Fact]
	public void R7_ACopBesideTheRiderHoldsOneSideAndACopWithoutWaypointsBouncesOffWalls()
	{
		var s = new Session();
		ACPrefsManager.SetQuality(1);
		PlayerPrefs.SetInt("OverlayTutorial", 1);
		s.Do("load 1");
		// The waypoint container is cleared after load but before the countdown ends. After 9 s of
		// gas the cop must be beside the rider on one side without errors.
		GameObject.Find("Cop").GetComponent<ACComputerControl>().waypointContainer = null;   // a cop only chases
		s.Do("seconds 3.1");
		RaceTests.Gas(s);
		s.Do("seconds 9");                          // the cop meets the walls behind the rider and rides round him
		Assert.Empty(UnityHost.Errors);
		ACPlayer player = Rider().GetComponent<ACPlayer>();
		Assert.NotNull(player.leftEnemy ?? player.rightEnemy);
		Assert.NotEqual(player.leftEnemy, player.rightEnemy);
	}

	[Fact]
	public void R7_InLapTwoARivalPastTheRiderRanksAheadBeforeItsNextWaypoint()
	{
		var s = Race();
		RaceTests.Gas(s);
		s.Do("seconds 17");
		Assert.Contains("RANK 1/3\\nLAP 2/3", s.Do("show"));
		s.Do("drag 0.8 -0.7");                      // brake: the rivals catch up
		ranking rank = GameObject.Find("LevelControl").GetComponent<ranking>();
		ACComputerControl[] rivals = { GameObject.Find("Rival").GetComponent<ACComputerControl>(), GameObject.Find("Rival 2").GetComponent<ACComputerControl>() };
		// Waits up to 300 frames for the rider to lose first place. Any rival must then have a
		// current waypoint no greater than the rider's checkpoint count.
		for (int i = 0; i < 300 && rank.GetPlayerPosition() == 1; i++) s.Do("frames 1");
		Assert.NotEqual(1, rank.GetPlayerPosition());   // the two rivals may pass together
		Assert.True(rivals.All(r => r.GetCurrentWaypoint() <= rank.GetCheckpoints()), "ranked ahead within the rider's stretch");
	}

	[Fact]
	public void R7_AHitRiderAnswersWithOneGesture()
	{
		var s = Race();
		string rider = RideBesideARival(s).name + "/Rider";
		s.Do("key x");
		var voices = new System.Collections.Generic.HashSet<string>();
		// Over 90 frames after one hit, the distinct non-engine sound lines of the rival's rider
		// must number exactly two.
		for (int i = 0; i < 90; i++)
		{
			s.Do("frames 1");
			foreach (string line in s.Do("show " + rider).Split('\n'))
				if (line.StartsWith("sound:") && !line.Contains("Engine")) voices.Add(line.Trim());
		}
		Assert.Equal(2, voices.Count);              // the hit's cry, then one gesture's
	}

	[Theory]
	[InlineData(1.5f, 4)]
	[InlineData(12f, 3)]
	public void R4_APickupCountsOnlyWithinPickupRangeOfItsOrigin(float depth, int lives)
	{
		var s = Race();
		((BoxCollider)GameObject.Find("Extra Life").collider).size = new Vector3(1.5f, 2f, depth);
		s.Do("axis Vertical 1");
		s.Do("seconds 4.5");
		Assert.Equal(lives, Shown("Life Icon"));
	}

	[Theory]
	[InlineData(15f, 2)]
	[InlineData(25f, 3)]
	public void R6_ARagdollObstacleCrashesTheRiderFromItsMinSpeed(float minSpeed, int lives)
	{
		var s = Race();
		GameObject barrier = GameObject.Find("Crash Barrier");
		// The barrier is put at z 30. After 2.5 s of gas the rider crashes into it at MinSpeed 15
		// but passes at 25, so its speed there lies between the two.
		barrier.transform.position = new Vector3(0f, 1f, 30f);
		barrier.GetComponent<ACRagdollTrigger>().MinSpeed = minSpeed;
		s.Do("axis Vertical 1");
		s.Do("seconds 2.5");
		Assert.Equal(lives, Shown("Life Icon"));
	}

	[Theory]
	[InlineData(0f, 3)]
	[InlineData(5f, 2)]
	public void R6_AFlipCrashesTheRiderOnlyInTheAir(float height, int lives)
	{
		var s = Race();
		s.Do("axis Vertical 1");
		s.Do("seconds 0.5");
		// The rider is lifted 0 or 5 m and then turned 90° about z; only in the air does the flip
		// cost a life.
		Rider().transform.position += Vector3.up * height;
		s.Do("frames 3");
		Rider().transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		s.Do("frames 3");
		Assert.Equal(lives, Shown("Life Icon"));
	}

	[Theory]
	[InlineData(0f, 2f)]
	[InlineData(3f, 4f)]
	public void R6_TheRiderRespawnsTwoSecondsAfterTheRagdollSettlesOrAfterFour(float riding, float respawn)
	{
		var s = Race();
		s.Do("axis Vertical 1");
		// A crash from a standstill respawns after 2 s, and one after 3 s of riding respawns after
		// 4 s. The rider must be absent 0.1 s before that time and present 0.1 s after.
		s.Do("seconds " + riding);
		s.Do("key k");
		s.Do("seconds " + (respawn - 0.1f));
		Assert.Null(Rider());
		s.Do("seconds 0.2");
		Assert.NotNull(Rider());
	}

	[Theory]
	[InlineData(0, false, false, 500f)]
	[InlineData(1, true, false, 900f)]
	[InlineData(2, true, true, 1000f)]
	public void R9_TheSceneFollowsTheQualityLevel(int quality, bool mid, bool high, float far)
	{
		// Quality 0 keeps only low detail and a 500 far plane. Quality 1 adds mid detail, extra
		// props, Rival 2, the MidQ layer and a 900 plane. Quality 2 adds high detail, Sparkle,
		// HighQ and 1000. Shaded Prop gets the bumped shader only at 2, Scenery Prop from 1 up.
		Race(quality);
		Assert.Equal(mid, GameObject.Find("Mid Detail") != null);
		Assert.Equal(high, GameObject.Find("High Detail") != null);
		Assert.Equal(mid, GameObject.Find("Extra Props") != null);
		Assert.Equal(mid, GameObject.Find("Rival 2") != null);
		Assert.Equal(high, GameObject.Find("Sparkle") != null);
		Assert.Equal(far, GameObject.Find("Main Camera").camera.farClipPlane);
		int mask = GameObject.Find("Effects Camera").camera.cullingMask;
		Assert.Equal(mid, (mask & 1 << LayerMask.NameToLayer("MidQ")) != 0);
		Assert.Equal(high, (mask & 1 << LayerMask.NameToLayer("HighQ")) != 0);
		string shader = quality == 0 ? "Mobile/Diffuse" : "Mobile/Bumped Specular";
		Assert.Equal(high ? "Mobile/Bumped Specular" : "Mobile/Diffuse", GameObject.Find("Shaded Prop").renderer.material.shader.name);
		Assert.Equal(shader, GameObject.Find("Scenery Prop").renderer.material.shader.name);
	}

	[Fact]
	public void R9_ARaceSceneNamedWithoutASpaceKeepsOneRivalAtLowQuality()
	{
		var s = new Session();
		// track 1's race scene, saved under a name with no space
		System.Action<int> build = UnityHost.SceneLoader;
		// The added Circuit scene is built as track 1, so track 1's race runs under a name without
		// a space. At quality 0, Rival 2 is gone and only two racers are ranked.
		UnityHost.SceneNames.Add("Circuit");
		int circuit = UnityHost.SceneNames.Count - 1;
		UnityHost.SceneLoader = i => build(i == circuit ? 1 : i);
		ACPrefsManager.SetQuality(0);
		PlayerPrefs.SetInt("OverlayTutorial", 1);
		s.Do("load Circuit");
		s.Do("seconds 3.1");
		Assert.Null(GameObject.Find("Rival 2"));
		Assert.Contains("RANK 2/2", s.Do("show"));
	}

	[Fact]
	public void R9_AQualityChangeWhileRacingReachesThePollingPieces()
	{
		var s = Race(0);
		// Raising quality to 2 mid-race must, within two frames, bring in high detail, the HighQ
		// layer and the bumped shader.
		ACPrefsManager.SetQuality(2);
		s.Do("frames 2");
		Assert.NotNull(GameObject.Find("High Detail"));
		Assert.NotEqual(0, GameObject.Find("Effects Camera").camera.cullingMask & 1 << LayerMask.NameToLayer("HighQ"));
		Assert.Equal("Mobile/Bumped Specular", GameObject.Find("Shaded Prop").renderer.material.shader.name);
	}

	[Fact]
	public void R10_ScenePiecesDoTheirPart()
	{
		var s = Race();
		// Right after the start: the nitro model has turned, the glow faces the camera, the
		// billboard faces away from it, and the director screen's offset starts with a nonzero
		// digit. The sky also sits at the camera, and the rider light is 5 m above the rider.
		Transform cam = Camera.main.transform, glow = GameObject.Find("Nitro Glow").transform, tree = GameObject.Find("Tree Billboard").transform;
		Assert.NotEqual(0f, GameObject.Find("Nitro Model").transform.eulerAngles.y);
		Assert.True(Vector3.Dot(glow.forward, (cam.position - glow.position).normalized) > 0.99f);
		Assert.True(Vector3.Dot(tree.forward, (tree.position - cam.position).normalized) > 0.99f);
		Assert.Matches(@"offset \([1-9]", s.Do("show Director Screen"));
		Assert.True(Vector3.Distance(cam.position, GameObject.Find("Sky").transform.position) < 0.01f);
		Assert.True(Vector3.Distance(Rider().transform.position + Vector3.up * 5f, GameObject.Find("Rider Light").transform.position) < 0.01f);
		s.Do("axis Vertical 1");
		// By 3.5 s of gas the rider is in the tunnel: the tunnel sound plays and the roof is
		// hidden. By 4.25 s both are undone and points are scored, and a second later sparks
		// exist.
		s.Do("seconds 3.5");
		Assert.Contains("sound: tunnelSounds", s.Do("show Player(Clone)"));
		Assert.False(GameObject.Find("Tunnel Roof").renderer.enabled);
		s.Do("seconds 0.75");
		Assert.DoesNotContain("sound: tunnelSounds", s.Do("show Player(Clone)"));
		Assert.True(GameObject.Find("Tunnel Roof").renderer.enabled);
		Assert.True(Score() > 0);
		s.Do("seconds 1");
		Assert.NotNull(GameObject.Find("Sparks(Clone)"));
	}
}
