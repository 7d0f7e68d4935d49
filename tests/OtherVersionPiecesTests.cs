using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// V3: classes of other versions in the "Other Pieces" scene that only the host's load command opens.
public class OtherVersionPiecesTests
{
	static Session Open(int rider = 0, int bike = 0)
	{
		var session = new Session();
		if (rider > 0) PlayerPrefs.SetInt("selectedRider", rider);
		if (bike > 0) PlayerPrefs.SetInt("selectedBike" + rider, bike);
		session.Do("load Other Pieces");
		session.Do("frames 1");
		return session;
	}

	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	[Fact]
	public void ACInputMergesButtonsKeysAndTilt()
	{
		var session = Open();
		ACInput input = Object.FindObjectOfType<ACInput>();
		session.Do("tilt 0.4 -0.3 0");
		session.Do("frames 15");
		Assert.Equal(1f, input.GetVertical());            // no brake: the bike throttles
		Assert.Equal(0.4f, input.GetHorizontal(), 3);     // on a phone the tilt steers
		Assert.Equal(-0.3f, input.GetTilt(), 3);
		session.Do("press Brake");
		session.Do("frames 2");
		Assert.InRange(input.GetVertical(), 0f, 0.99f);  // the brake eases in over smoothTime
		session.Do("frames 12");
		Assert.Equal(-1f, input.GetVertical());
		session.Do("axis Vertical 0.5");
		session.Do("frames 2");
		Assert.Equal(0.5f, input.GetVertical());          // the keys' axis overrides the buttons
		session.Do("button Trick down");
		Assert.True(input.GetTrick());
		Assert.False(GameObject.Find("Nitro"));           // hidden until nitro is enabled
	}

	[Theory]
	[InlineData(20, 4.0, 21)]   // all 21 zones: the lap counts, and the next pass counts each zone again
	[InlineData(20, 3.4, 0)]    // 20 zones, then "R": the lap is not counted, the 20 don't count twice
	[InlineData(15, 4.0, 16)]   // set for a course of 16 zones: the lap counts at the 16th
	public void CheckpointsCountALapAfterMoreThanWaypointLengthZonesEachOnce(int waypointLength, double firstPass, int countedOnLapTwo)
	{
		var session = Open();
		typeof(ACComputerCheckpoints).GetField("waypointLength", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(Object.FindObjectOfType<ACComputerCheckpoints>(), waypointLength);
		session.Do("seconds " + firstPass.ToString(System.Globalization.CultureInfo.InvariantCulture));
		session.Do("key r");
		Assert.InRange(GameObject.Find("Car").transform.position.z, 520f, 525f);   // back at resetcar's fixed point
		session.Do("seconds 4");
		Assert.Equal(countedOnLapTwo, UnityHost.Objects.Count(o => o.name == "Cube3"));
	}

	[Fact]
	public void NewGameLoadsSceneOneBrakesTintWhileFire1IsHeldAndStaticscriptClears()
	{
		staticscript.goStatic = true;
		var session = Open();
		Assert.False(staticscript.goStatic);
		session.Do("button Fire1 down");
		Assert.Contains("colour RGBA(1.000, 1.000, 1.000, 1.000)", session.Do("show Brake Light"));
		session.Do("button Fire1 up");
		Assert.Contains("colour RGBA(0.500, 0.500, 0.500, 1.000)", session.Do("show Brake Light"));
		session.Do("click New Game");
		Assert.Contains("scene: Level 1 (1)", session.Do("show"));
	}

	[Theory]
	[InlineData(1, "Chain,Bat,Pipe,Chain")]
	[InlineData(2, "Shotgun,Axe,Shotgun")]
	[InlineData(3, "Baton,Taser,Baton")]
	public void SelectWeaponShowsTheRidersBikeTypeWeaponsInTurn(int rider, string weapons)
	{
		var session = Open(rider);
		string[] expected = weapons.Split(',');
		session.Do("click Choose Weapon");
		foreach (string weapon in expected)
		{
			string shown = session.Do("show");
			Assert.Contains("screens: Weapon Screen, " + weapon + ",", shown);
			session.Do("click Next Weapon");
		}
	}

	[Fact]
	public void RiderBikeSelectorShowsTheSavedRiderAndBikeAndSkinsTheRagdolls()
	{
		var session = Open(2, 3);
		Assert.Contains("Rider Head 2, Rider Body 2, Bike Model 3\n", session.Do("show").Replace("\r", ""));
		Renderer body = Get<Renderer>("Rider Ragdoll"), head = Get<Renderer>("Head Ragdoll"), bike = Get<Renderer>("Bike Ragdoll");
		Object.FindObjectOfType<RiderBikeSelector>().SetTextures(body, head, bike);
		Assert.Equal("Rider Body 2 Skin", body.material.mainTexture.name);
		Assert.Equal("Rider Head 2 Skin", head.material.mainTexture.name);
		Assert.Equal("Bike Model 3 Skin", bike.material.mainTexture.name);
	}

	[Fact]
	public void MenuItemTurnsRedAndMovesInWhileThePointerIsOverIt()
	{
		var session = Open();
		session.Do("hover Menu Item");
		session.Do("seconds 1.1");
		string item = session.Do("show Menu Item");
		Assert.Contains("position (0.0, 0.0, -13.0)", item);
		Assert.Contains("colour RGBA(1.000, 0.000, 0.000, 1.000)", item);
		session.Do("leave Menu Item");
		session.Do("seconds 1.1");
		item = session.Do("show Menu Item");
		Assert.Contains("position (0.0, 0.0, 3.0)", item);
		Assert.Contains("colour RGBA(1.000, 1.000, 1.000, 1.000)", item);
	}
}
