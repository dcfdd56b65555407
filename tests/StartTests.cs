/*
 * Each test seeds or plays a fresh game folder and checks screen text, inspected positions, the
 * log and prefs. The round test runs a second process to show that the best score and coins were
 * saved.
 */
using System.IO;
using Xunit;

// Jobs 1 to 4 and 17: the start, a round, the tutorial, restart and navigation.
public class StartTests {
	[Fact]
	public void StartLoadsTheLevelAndShowsTheTitleThenTheDemo () {
		Play play = new Play();
		// A seeded best score of 42 appears as top 42 on the title.
		File.WriteAllText(Path.Combine(play.folder, "PlayerPrefs.txt"), "bestScore\tint\t42\n");
		// OBJ0 is not active at start and is active after 8 s of waiting on the title.
		play.Run("show", "inspect ScubaPlayer(Clone)", "inspect Background(Clone)", "inspect OBJ0", "wait 8", "inspect OBJ0");
		Assert.Contains("Title\n  top \"top 42\"\n  version \"v.0.1\"", play.Screen());
		Assert.Contains("ScubaPlayer(Clone): position (0.00, 0.00, 0.00)", play.output);
		Assert.Contains("Background(Clone): position", play.output);
		Assert.Contains("No active object named OBJ0", play.output);
		Assert.Contains("OBJ0: position", play.output);
	}

	[Fact]
	public void RoundScoresDashesCollectsAndEndsWithTheBestScoreKept () {
		// Half a second of holding shows 0 points with an empty bonus, and the second, longer hold
		// shows 4 at x2. The round then ends at 14 points, which is also the best, with 1 coin.
		Play play = new Play().Run("tap Settings", "tap TutorialToggle", "tap Back", "tap Start", "wait 2", "press mouse", "wait 0.5", "show",
			"release mouse", "wait 2", "press mouse", "wait 1", "show", "release mouse", "wait 30", "show");
		Assert.Contains("score \"0\"\n  bonus\n", play.Screen(0));
		Assert.Contains("score \"4\"\n  bonus \"x2\"", play.Screen(1));
		Assert.Contains("GameOver", play.Screen());
		Assert.Contains("scoreFinal \"Score: 14\\nBest: 14\"", play.Screen());
		Assert.Contains("coins \"1\"", play.Screen());
		play.Run("show");
		Assert.Contains("top \"top 14\"", play.Screen());
		Assert.Contains("coins \"1\"", play.Screen());
	}

	[Fact]
	public void TutorialAsksThenHintsAndDoneTurnsItOffAndPlays () {
		Play play = new Play().Run("tap Start", "wait 1", "show", "tap TutorialYes", "wait 1", "press mouse", "show", "release mouse", "show", "tap TutorialDone", "wait 1", "show");
		Assert.Contains("TutorialQuestion\n  Caption \"Play the tutorial?\"", play.Screen(0));
		// While pressed, the hint says to let go; after release, it says to hold.
		Assert.Contains("tutorialHint \"Let go to slow down\"\nTutorial\n", play.Screen(1));
		Assert.Contains("tutorialHint \"Hold to dash past\"\nTutorial\n", play.Screen(2));
		Assert.Contains("\nMain\n", play.Screen());
		Assert.Contains("tutorial\tint\t0", play.Prefs);
	}

	[Fact]
	public void RestartFadesAndReloadsTheLevelBackToTheTitle () {
		Play play = new Play().Run("tap Settings", "tap TutorialToggle", "tap Back", "tap Start", "wait 15", "show", "tap Restart", "show", "wait 1", "show");
		Assert.Contains("score \"4\"", play.Screen(0));
		Assert.Contains("GameOver", play.Screen(0));
		Assert.Contains("\nFadeOut\n", play.Screen(1));
		// Screen text starts with the newline that ends the show line, so the title must be the
		// first thing printed after the reload.
		Assert.StartsWith("\nTitle\n  top \"top 4\"", play.Screen());
		Assert.Contains("score \"0\"", play.Screen());
	}

	[Fact]
	public void BackAndEscapeGoBackAndEscapeOnTheTitleQuits () {
		Play play = new Play().Run("tap Settings", "tap Credits", "show", "tap Crash", "show", "tap Back", "tap Settings", "press escape", "release escape", "show",
			"press escape", "show");
		Assert.Contains("\nCredits\n", play.Screen(0));
		Assert.Contains("\nCrash\n  Message\n", play.Screen(1));
		Assert.StartsWith("\nTitle\n", play.Screen(2));
		// Escape on Settings goes back to the title, and escape on the title quits, scheduling the
		// week notification before the quit line ends the output.
		string end = play.output.Substring(play.output.LastIndexOf("> press escape"));
		Assert.Contains("Notification in 604800 s: A week already", end);
		Assert.EndsWith("The game quit.\n", end);
	}
}
