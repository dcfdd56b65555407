/*
 * Drives the game through Play with one command script per test and checks the text it gathers:
 * inspect results are matched in output, and show results are read back through Screen by index.
 * Pairs of inspect lines taken a known wait apart pin each effect's speed, so a change to an
 * effect's rate or timing breaks these exact numbers. The menu, round, game-over and tutorial
 * effects each get one test.
 */
using Xunit;

// Job 20: each screen effect moves or changes what it shows, checked with inspect and show.
public class EffectsTests {
	[Fact]
	public void MenuEffectsPulseSpinZoomAndShowTheirIcons () {
		Play play = new Play().Run("inspect Start", "wait 1", "inspect Start", "show", "tap Settings", "tap Credits", "inspect Scroll", "tap Crash", "show", "tap Back",
			"tap FriendCoins", "inspect MonkeyIcon(Clone)", "wait 1", "inspect MonkeyIcon(Clone)", "tap Back",
			"tap Inventory", "wait 1", "inspect Scuba", "wait 0.5", "inspect Scuba", "inspect Shark", "tap RewardTheme", "show", "tap Back",
			"tap Settings", Play.Cheats, "tap CheatToggle", "tap Back", "tap Inventory", "drag -3", "tap Buy", "inspect StarBurst", "wait 0.5", "inspect StarBurst");
		// The Start colour goes from (1, 0.8, 0.2) to white across the one-second wait between the
		// two inspects.
		Assert.Contains("Start: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00) colour RGBA(1.00, 0.80, 0.20, 1.00)", play.output);
		Assert.Contains("Start: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00) colour RGBA(1.00, 1.00, 1.00, 1.00)", play.output);
		Assert.Contains("  Platform [android]\n  SocialButtons\n    Social [google]\n", play.Screen(0));
		Assert.Contains("Scroll: position (0.00, 0.00, 0.00)", play.output);
		Assert.Contains("Crash\n  Message\n  Back", play.Screen(1));
		// The two readings are one second apart and differ by 45 degrees, so the icon spins at 45
		// degrees per second.
		Assert.Contains("MonkeyIcon(Clone): position (0.00, -0.10, 4.00) rotation (0.00, 274.50, 0.00) scale (4.00, 4.00, 4.00)", play.output);
		Assert.Contains("MonkeyIcon(Clone): position (0.00, -0.10, 4.00) rotation (0.00, 319.50, 0.00) scale (4.00, 4.00, 4.00)", play.output);
		// Half a second apart the Scuba yaw grows from 54.17 to 79.17, 25 degrees, which is 50
		// degrees per second.
		Assert.Contains("Scuba: position (0.00, 0.00, -2.00) rotation (0.00, 54.17, 0.00) scale (4.00, 4.00, 4.00)", play.output);
		Assert.Contains("Scuba: position (0.00, 0.00, -2.00) rotation (0.00, 79.17, 0.00) scale (4.00, 4.00, 4.00)", play.output);
		Assert.Contains("Shark: position (3.00, 0.00, 0.00) rotation (0.00, 40.00, 0.00) scale (1.50, 1.50, 1.50)", play.output);
		Assert.Contains("RewardTheme\n  Caption \"New character\"\n  RewardIcon\n    ScubaIcon(Clone)\n      Mesh\n  themeName \"Scuba\"", play.Screen(2));
		// Half a second turns StarBurst from 3 to 18 degrees, 30 per second, while its scale drops
		// from 1.09 to 0.87.
		Assert.Contains("StarBurst: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 3.00) scale (1.09, 1.09, 1.09)", play.output);
		Assert.Contains("StarBurst: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 18.00) scale (0.87, 0.87, 0.87)", play.output);
	}

	[Fact]
	public void RoundEffectsShowTheLinesHideTheHintTrailAndSpinTheCoins () {
		Play play = new Play().Run("tap Settings", "tap TutorialToggle", "tap Back", "tap Start", "show", "wait 1.5", "show", "wait 0.5", "press mouse", "wait 0.5",
			"inspect Trail", "release mouse", "inspect Trail", "wait 2", "press mouse", "wait 1", "release mouse", "show", "wait 6", "inspect Coin0", "wait 0.5", "inspect Coin0");
		Assert.Contains("Instructs\n  Lines \"Hold to dash\"", play.Screen(0));
		Assert.Contains("Main\n  Caption \"Hold to dash\"", play.Screen(1));
		Assert.DoesNotContain("Caption", play.Screen(2));
		// The trail emits at 60 while the mouse is held and falls back to 10 once it is released.
		Assert.Contains("Trail: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00) particle rate 60", play.output);
		Assert.Contains("Trail: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00) particle rate 10", play.output);
		// Coin0 turns 90 degrees in half a second, from 189 to 279, so 180 degrees per second.
		Assert.Matches(@"Coin0: position .* rotation \(0.00, 0.00, 189.00\)", play.output);
		Assert.Matches(@"Coin0: position .* rotation \(0.00, 0.00, 279.00\)", play.output);
	}

	[Fact]
	public void GameOverEffectsSlidePulseJiggleAndShowTheRestart () {
		Play play = new Play().Run("tap Settings", Play.Cheats, "tap CheatCoins", "tap Back", Play.Round, "tap Settings", "tap Back", "inspect scoreFinal", "inspect Feature",
			"wait 0.1", "inspect Feature", "wait 2", "inspect scoreFinal", "show", "tap Inventory", "show", "tap Back", "tap Feature", "inspect Chest", "wait 3", "inspect Chest");
		// scoreFinal starts 191.67 below its place and sits at zero two seconds later.
		Assert.Contains("scoreFinal: position (0.00, -191.67, 0.00)", play.output);
		Assert.Contains("scoreFinal: position (0.00, 0.00, 0.00)", play.output);
		// Feature shrinks from 0.98 to 0.91 over the 0.1-second wait.
		Assert.Contains("Feature: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) scale (0.98, 0.98, 0.98)", play.output);
		Assert.Contains("Feature: position (0.00, 0.00, 0.00) rotation (0.00, 0.00, 0.00) scale (0.91, 0.91, 0.91)", play.output);
		Assert.Contains("  Score \"4\"\n", play.Screen(0));
		Assert.Contains("  Promo", play.Screen(0));
		Assert.Contains("  RewardTheme\n  Restart\n  Back", play.Screen(1));
		// The chest starts at (3.66, 1.58) and is back near the origin after three seconds.
		Assert.Contains("Chest: position (3.66, 1.58, 0.00)", play.output);
		Assert.Contains("Chest: position (-0.01, 0.00, 0.00)", play.output);
	}

	[Fact]
	public void TutorialFingerSwingsFromItsFirstShowing () {
		Play play = new Play().Run("tap Start", "wait 1", "tap TutorialYes", "inspect Finger", "wait 1", "inspect Finger", "wait 1", "inspect Finger");
		// No reading at the origin means the finger is already away from rest when first inspected
		// right after TutorialYes.
		Assert.DoesNotContain("Finger: position (0.00, 0.00, 0.00)", play.output);
		Assert.Contains("Finger: position (0.00, -3.33, 0.00)", play.output);
		Assert.Contains("Finger: position (0.00, -36.67, 0.00)", play.output);
	}
}
