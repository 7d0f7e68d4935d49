/*
 * Opens the OnGUI Menu and Quality Menu scenes through the Session's load command and presses
 * their OnGUI image buttons one by one. The tests check the bike, level and quality choices saved
 * in PlayerPrefs and in the carselection fields on the Menu Camera. Open sets Player XP before
 * loading. Gui presses the named buttons in order and returns the next frame's output followed by
 * the show text.
 */
using Host;
using UnityEngine;
using Xunit;

// V1 and V2: the other versions' OnGUI main menu and quality menu, in the scenes only the host's load command opens.
public class OtherVersionMenuTests
{
	static Session Open(string scene, int playerXP = 0)
	{
		var session = new Session();
		PlayerPrefs.SetInt("Player XP", playerXP);
		session.Do("load " + scene);
		session.Do("frames 1");
		return session;
	}

	static string Gui(Session session, string buttons)
	{
		// Each press must return an empty string, so a missing or undrawn button fails the test at
		// that button.
		foreach (string b in buttons.Split(',')) Assert.Equal("", session.Do("gui image " + b));
		return session.Do("frames 1") + session.Do("show");
	}

	static carselection Camera() { return GameObject.Find("Menu Camera").GetComponent<carselection>(); }

	[Fact]
	public void OnGuiMenuPicksAnEarnedBikeAndAnUnlockedLevelAndRacesIt()
	{
		// With 600 XP and Level unlock 2, Next picks bike 2 and Select Level, Next picks level 2.
		// Race saves selectedRider 2 and loads Level 2 two frames later.
		var session = Open("OnGUI Menu", 600);
		PlayerPrefs.SetInt("Level unlock", 2);
		Assert.Contains("Your Points 600", session.Do("show"));
		Gui(session, "Play,Next,Select Level,Next,Race");
		Assert.Equal(2, PlayerPrefs.GetInt("selectedRider"));
		session.Do("frames 2");
		Assert.Contains("scene: Level 2 (2)", session.Do("show"));
	}

	[Theory]
	[InlineData(499, "Play,Next", false)]
	[InlineData(500, "Play,Next", true)]
	[InlineData(0, "Play,Select Level", true)]   // level 1 with "Level unlock" unset
	[InlineData(0, "Play,Select Level,Next", false)]
	public void BikesOpenByPlayerXPAndLevelsByLevelUnlock(int xp, string buttons, bool open)
	{
		// Bike 2 needs 500 XP: after Next, Select Level is offered at 500 but not at 499. Level 1
		// is open with Level unlock unset and level 2 is not, judged by whether Race is drawn.
		string shown = Gui(Open("OnGUI Menu", xp), buttons);
		string go = buttons.Contains("Select Level") ? "image Race" : "image Select Level";
		Assert.Equal(open, shown.Contains(go));
	}

	[Theory]
	[InlineData("Play,Back", 3, 1)]
	[InlineData("Play,Back,Next", 1, 1)]
	[InlineData("Play,Select Level,Back", 1, 4)]
	[InlineData("Play,Select Level,Back,Next", 1, 1)]
	public void BikeAndLevelChoicesWrapAround(string buttons, int bike, int level)
	{
		// Back from bike 1 wraps to bike 3 and Next from bike 3 wraps to bike 1. Back from level 1
		// gives level 4 and Next from level 4 gives level 1.
		Gui(Open("OnGUI Menu", 1000), buttons);
		Assert.Equal(bike, Camera().whichcar);
		Assert.Equal(level, Camera().whichlevel);
	}

	[Theory]
	[InlineData(-100, 2)]   // a swipe to the left is "next"
	[InlineData(100, 3)]
	public void HorizontalSwipeStepsTheBikes(int dx, int bike)
	{
		// A 100-pixel horizontal move steps the bike once: left from bike 1 gives 2, and right
		// wraps to 3.
		var session = Open("OnGUI Menu");
		Gui(session, "Play");
		session.Do("touch 300 100 Began");
		session.Do("touch " + (300 + dx) + " 100 Moved");
		session.Do("touch none");
		session.Do("frames 5");
		Assert.Equal(bike, Camera().whichcar);
	}

	[Fact]
	public void ASwipeStepsTheBikeOnceThoughOnGuiRunsForEachEventOfTheFrame()
	{
		var session = Open("OnGUI Menu");
		Gui(session, "Play");
		// The same moved touch seen by two OnGUI calls in one frame must step the bike once, to 2
		// and not 3.
		Input.SetTouches(new Touch { position = new Vector2(200, 100), deltaPosition = new Vector2(-100, 0), phase = TouchPhase.Moved });
		// Unity calls OnGUI for each GUI event of a frame (at least Layout and Repaint); the stand-in calls it once.
		mainmenu menu = GameObject.Find("Main Menu").GetComponent<mainmenu>();
		menu.OnGUI();
		menu.OnGUI();
		Assert.Equal(2, Camera().whichcar);
	}

	[Theory]
	[InlineData("Low", 0, 1)]
	public void OptionsSetTheQualityLevelAndTheStoredQualityThatTheMenuRestores(string button, int level, int stored)
	{
		// Low sets quality level 0 but stores 1. After forcing level 5 and reloading, the menu
		// maps the stored 1 back to level 0.
		var session = Open("OnGUI Menu");
		Gui(session, "More,Options," + button);
		Assert.Equal(level, QualitySettings.GetQualityLevel());
		Assert.Equal(stored, PlayerPrefs.GetInt("Quality"));
		QualitySettings.SetQualityLevel(5);
		session.Do("load OnGUI Menu");
		session.Do("frames 1");
		Assert.Equal(level, QualitySettings.GetQualityLevel());
	}

	[Theory]
	[InlineData("More,Website", "url: http://www.redlinestudio.example")]
	[InlineData("Paid Version", "url: http://itunes.apple.com/")]
	[InlineData("More,Links,Link 1", "url: http://127.0.0.1/link1")]
	[InlineData("More,Help", "image How To Play")]
	[InlineData("More,Credits", "image Credits Page")]
	[InlineData("Quit", "quit requested")]
	public void OtherButtonsOpenTheirPagesAndLinks(string buttons, string shown)
	{
		// Each button path must end in the page, link or quit request it names.
		Assert.Contains(shown, Gui(Open("OnGUI Menu"), buttons));
	}

	[Fact]
	public void NoQuitOnIPhoneAndResetClearsThePoints()
	{
		// On iPhone the Quit image is not drawn. Reset sets the points to 0 and Level unlock to 1.
		var session = Open("OnGUI Menu", 700);
		Application.platform = RuntimePlatform.IPhonePlayer;
		try { Assert.DoesNotContain("image Quit", session.Do("frames 1") + session.Do("show")); }
		finally { Application.platform = RuntimePlatform.Android; }
		session.Do("gui Reset");
		Assert.Contains("Your Points 0", session.Do("show"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level unlock"));
	}

	[Fact]
	public void QualityMenuButtonsSetQualityLevelsThreeTwoAndOne()
	{
		// High, Medium and Low give levels 3, 2 and 1, each checked right after its click.
		var session = Open("Quality Menu");
		foreach (var (button, level) in new[] { ("High", "Good (3)"), ("Medium", "Simple (2)"), ("Low", "Fast (1)") })
		{
			session.Do("click " + button);
			Assert.Contains("quality: " + level, session.Do("show"));
		}
	}
}
