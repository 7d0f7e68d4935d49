/*
 * Runs the online lobby and the two-player race through Session commands, with the Session's
 * remote commands playing the other player by creating, joining and leaving rooms and sending
 * RPCs. Lobby reaches the Wi-Fi lobby of a track. Race builds on it by joining a remote room on
 * track 1 and waiting out the ready RPC and the countdown, so most race tests start mid-race. Sent
 * gathers the distinct RPC method names this side has sent through PhotonView.SentRPCs, which each
 * outcome is checked against.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// O1 (lobby) and O2 (the two-player race) over the Photon stand-in; the host acts the other player ("remote ...").
public class OnlineTests
{
	/// A fresh launch, on the online path, in the Wi-Fi lobby of the given track.
	static Session Lobby(int track = 1)
	{
		var s = new Session();
		s.Do("click Online Button");
		// Track 1 needs no Next click, and track n needs n−1.
		for (int i = 1; i < track; i++) s.Do("click Next Track Button");
		s.Do("click Start Button");
		s.Do("frames 1");
		return s;
	}

	/// This side joins the other player's room on track 1 and the race begins once the other rider is ready.
	static Session Race()
	{
		var s = Lobby();
		// A room's name carries its track number before the player name, as in 1 - Ann, and Join
		// Room then enters it.
		s.Do("remote create 1 - Ann");
		s.Do("click Join Room Button");
		s.Do("frames 2");
		s.Do("remote rpc NotifyPlayerReady");
		// Four seconds after the ready RPC cover the countdown, so the race is running when the
		// helper returns.
		s.Do("seconds 4");
		return s;
	}

	/// <summary>
	/// Distinct drops repeats, so an RPC sent every frame counts once.
	/// </summary>
	static string[] Sent() { return PhotonView.SentRPCs.Select(r => r.method).Distinct().ToArray(); }

	[Fact]
	public void O1_LobbyCreatesARoomLeavesReconnectsAndLoadsTheTrackWhenTheOpponentJoins()
	{
		// Creating room Bob shows the waiting text and a two-player limit. Wi-Fi Back disconnects
		// and Start reconnects. After the second Create, this side stays in Main Menu until the
		// remote player joins 1 - Bob, and one frame later track 1's scene is loaded.
		var s = Lobby();
		string lobby = s.Do("show");
		Assert.Contains("Room List: No Rooms Available", lobby);
		Assert.Contains("CREATE ROOM", lobby);
		s.Do("type Room Name Input = Bob");
		s.Do("click Create Room Button");
		string waiting = s.Do("show");
		Assert.Contains("Waiting For Opponent...", waiting);
		Assert.DoesNotContain("CREATE ROOM", waiting);
		Assert.Equal(2, PhotonNetwork.room.maxPlayers);
		s.Do("click Wi-Fi Back Button");
		Assert.False(PhotonNetwork.connected);
		s.Do("click Start Button");
		Assert.True(PhotonNetwork.connected);
		Assert.Contains("CREATE ROOM", s.Do("show"));
		s.Do("click Create Room Button");
		Assert.Contains("scene: Main Menu", s.Do("show"));
		s.Do("remote join 1 - Bob");
		s.Do("frames 1");
		Assert.Contains("scene: Level 1 (1)", s.Do("show"));
	}

	[Theory]
	[InlineData(1, "No Rooms Available", true)]
	[InlineData(2, "Bob (Open)", false)]
	public void RoomsAreListedAndNamedPerTrackAndANameIsTakenOnce(int track, string listed, bool created)
	{
		// The remote room is made on track 2. On track 1 the list is empty and the name Bob is
		// free, so this side creates 1 - Bob. On track 2 the room is listed as Bob (Open), the
		// name is taken, no room is made, and PhotonNetwork.room stays null.
		var s = Lobby(track);
		s.Do("remote create 2 - Bob");
		Assert.Contains("Room List: " + listed + " [" + listed + "]", s.Do("show"));
		s.Do("type Room Name Input = Bob");
		s.Do("click Create Room Button");
		Assert.Equal(created, s.Do("show").Contains("Waiting For Opponent..."));
		Assert.Equal(created ? track + " - Bob" : null, PhotonNetwork.room?.name);
	}

	[Theory]
	[InlineData(false, "scene: Level 2 (2)")]
	[InlineData(true, "scene: Main Menu (0)")]
	public void TheJoinerLoadsTheTrackOfAListedRoomOnly(bool roomGone, string scene)
	{
		// Joining shows the loading text and loads the room's track, Level 2, a frame later. If
		// the remote player left first, no join text shows and this side stays in Main Menu.
		var s = Lobby(2);
		s.Do("remote create 2 - Ann");
		if (roomGone) s.Do("remote leave");
		s.Do("click Join Room Button");
		Assert.Equal(!roomGone, s.Do("show").Contains("Joined Room - Loading..."));
		s.Do("frames 1");
		Assert.Contains(scene, s.Do("show"));
	}

	[Fact]
	public void AFullRoomIsNotListedNorJoined()
	{
		// Once the remote player fills this side's two-player room, a second lobby visit lists
		// nothing and Join Room leaves the menu as it was.
		var s = Lobby();
		s.Do("type Room Name Input = Bob");
		s.Do("click Create Room Button");
		s.Do("remote join 1 - Bob");
		s.Do("frames 1");
		s.Do("load 0");
		s.Do("click Online Button");
		s.Do("click Start Button");
		s.Do("frames 1");
		Assert.Contains("Room List: No Rooms Available", s.Do("show"));
		s.Do("click Join Room Button");
		string after = s.Do("show");
		Assert.Contains("scene: Main Menu", after);
		Assert.DoesNotContain("Joined Room", after);
	}

	[Fact]
	public void O2_TheRidersWaitForEachOtherAndTheScoreAndOutcomePassBetweenThem()
	{
		// The joining side spawns at Respawn1 and the opponent at Respawn, each with its own
		// PhotonView ownership. The score HUD stays hidden until NotifyPlayerReady and the
		// countdown. On TriggerLose this side shows GAME OVER with the opponent's last score, and
		// the sorted set of sent methods must be exactly those four.
		var s = Lobby();
		s.Do("remote create 1 - Ann");
		s.Do("click Join Room Button");
		s.Do("seconds 4");
		GameObject me = GameObject.Find("MyPlayer"), opponent = GameObject.Find("OpponentPlayer");
		Assert.Equal(GameObject.FindWithTag("Respawn1").transform.position.x, me.transform.position.x);
		Assert.Equal(GameObject.FindWithTag("Respawn").transform.position.x, opponent.transform.position.x);
		Assert.True(me.GetComponent<PhotonView>().isMine);
		Assert.False(opponent.GetComponent<PhotonView>().isMine);
		Assert.DoesNotContain("SCORE", s.Do("show"));
		s.Do("remote rpc NotifyPlayerReady");
		s.Do("seconds 4");
		Assert.Contains("ENEMY 0", s.Do("show"));
		s.Do("remote rpc SetEnemyScore 250");
		Assert.Contains("ENEMY 250", s.Do("show"));
		s.Do("remote rpc TriggerLose");
		string end = s.Do("show");
		Assert.Contains("GAME OVER", end);
		Assert.Contains("OPPONENT SCORE: 250", end);
		Assert.Equal(new[] { "NotifyPlayerReady", "SetEnemyScore", "SetEnemySkin", "TriggerWin" }, Sent().OrderBy(m => m));
	}

	[Fact]
	public void TheOpponentWinsWithTriggerWinAndTheWinnerSendsTriggerLose()
	{
		// Receiving TriggerWin shows GAME WON here and sends TriggerLose back.
		var s = Race();
		s.Do("remote rpc TriggerWin");
		Assert.Contains("GAME WON", s.Do("show"));
		Assert.Contains("TriggerLose", Sent());
	}

	[Fact]
	public void TheOpponentsSkinAndHitsActOnItsRider()
	{
		// SetEnemySkin's fifth value, 3, switches on Bike 3 in the opponent's model only.
		// ClickedHitButton must make this side's rider show a _hit state within 60 frames.
		var s = Race();
		s.Do("remote rpc SetEnemySkin 0 0 0 0 3 0 0");
		Assert.Contains("Bike 3: active", s.Do("show OpponentPlayer/Model/Bike 3"));
		Assert.Contains("Bike 3: inactive", s.Do("show MyPlayer/Model/Bike 3"));
		s.Do("remote rpc ClickedHitButton LeftClicked");
		bool hit = false;
		for (int i = 0; i < 60 && !hit; i++, s.Do("frames 1"))
			hit = s.Do("show MyPlayer/Rider").Contains("_hit");
		Assert.True(hit);
	}

	[Fact]
	public void TheCrashKeyCrashesThisSidesRiderOnlyAndItRespawns()
	{
		// The k key crashes only the local rider, which is gone two frames later and back after
		// six seconds without any logged error.
		var s = Race();
		s.Do("key k");
		s.Do("frames 2");
		Assert.Null(GameObject.Find("MyPlayer"));
		Assert.NotNull(GameObject.Find("OpponentPlayer"));
		s.Do("seconds 6");                          // this side's rider respawns
		Assert.NotNull(GameObject.Find("MyPlayer"));
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void TheBluetoothPathSendsNoRPC()
	{
		// On the Bluetooth path, scene 1 loads with an opponent present, yet no RPC is sent at
		// all.
		var s = Lobby();
		s.Do("click Bluetooth Button");
		s.Do("load 1");
		s.Do("seconds 3");
		Assert.NotNull(GameObject.Find("OpponentPlayer"));
		Assert.Empty(PhotonView.SentRPCs);
	}
}
