/*
 * Drives the example game end to end through Play. Each test starts a fresh game folder and sends
 * taps, drags, presses, waits and inspections. It then checks the text of chosen show screens, the
 * echoed log lines and the saved prefs file. Some tests seed that prefs file before the run.
 * Several call Run twice on one Play, so the second process starts from what the first saved, and
 * Screen indices then count only the latest run's shows.
 */
using System.IO;
using Xunit;

// Jobs 5 to 12 and 15, 16, 18, 19 and 21, each from the example's scene and commands, with the branches they rest on.
public class JobTests {
	[Fact]
	public void SettingsToggleDimTheirLabelsAndAreKept () {
		// Each tap flips one toggle: after one tap each, Sound and Tutorial show dimmed while
		// Battery shows undimmed, so Battery's second tap, in the next run, dims it.
		Play play = new Play().Run("tap Settings", "tap SoundToggle", "tap TutorialToggle", "tap BatteryToggle", "show");
		// The first name has no leading indent, so Contains matches it inside its indented line;
		// the later lines carry their two-space indent.
		string toggles = "SoundToggle \"Sound\" (dim)\n  TutorialToggle \"Tutorial\" (dim)\n  BatteryToggle \"Battery\"\n";
		Assert.Contains(toggles, play.Screen());
		// This is a second process in the same folder, and Screen(0) is its first show, so
		// matching the same toggles there shows they were read back from the prefs file.
		play.Run("tap Settings", "show", "tap BatteryToggle", "show");
		Assert.Contains(toggles, play.Screen(0));
		Assert.Contains("BatteryToggle \"Battery\" (dim)", play.Screen(1));
	}

	[Fact]
	public void LanguageChangesTheCaptionsAndIsKept () {
		// Each language pick returns to Settings, where the caption is checked first in German,
		// then in Japanese.
		Play play = new Play().Run("tap Settings", "tap Language", "tap German", "show", "tap Language", "tap Japanese", "show");
		Assert.Contains("Settings\n  Caption \"Einstellungen\"", play.Screen(0));
		Assert.Contains("Settings\n  Caption \"設定\"", play.Screen(1));
		// A new run with no language tap still shows Japanese text, so the last pick was saved.
		play.Run("show");
		Assert.Contains("press_to_dash \"長押しでダッシュ\"", play.Screen());
	}

	[Fact]
	public void InventorySelectsByDragAndBuyAsksTheStoreOrSwitchesAndRestarts () {
		// Drags are relative: from Scuba, -3 reaches Shark, a further -12 Bunny and 3 more
		// Centurion. Only Shark's Buy is asserted to reach the store, while Bunny and Centurion
		// show unlock hints and Centurion's Buy leaves Inventory up. With cheats on, the two Buy
		// taps on Shark end with a Shark player spawned after the wait.
		Play play = new Play().Run("tap Inventory", "show", "drag -3", "show", "tap Buy", "drag -12", "show", "tap Buy", "drag 3", "show", "tap Buy", "show",
			"tap Back", "tap Settings", Play.Cheats, "tap CheatToggle", "tap Back", "tap Inventory", "drag -3", "tap Buy", "tap Buy", "wait 1.5", "inspect SharkPlayer(Clone)");
		Assert.Contains("Name \"Scuba\"\n  Buy\n    Sign [play]\n", play.Screen(0));
		Assert.Contains("Name \"Shark\" (dim)\n  Buy\n    Sign [buy]\n  Hint \"Any purchase removes ads\"", play.Screen(1));
		Assert.Contains("Store: com.elvonia.Dive.Shark not bought (unpaid)", play.output);
		Assert.Contains("Name \"Bunny\" (dim)\n  Buy\n    Sign [buy]\n  Hint \"Find 2 eggs\"", play.Screen(2));
		Assert.Contains("Name \"Centurion\" (dim)\n  Buy\n    Sign [buy]\n  Hint \"Score 100 to unlock\"", play.Screen(3));
		Assert.Contains("Inventory\n", play.Screen(4));
		Assert.Contains("SharkPlayer(Clone): position", play.output);
		// The chosen character is saved as the themeID string.
		Assert.Contains("themeID\tstring\tShark", play.Prefs);
	}

	[Fact]
	public void EveryFifthPlayOfACharacterBuyOpensAFreeChestOfCoins () {
		Play play = new Play();
		// Prefs lines are key, type and value separated by tabs; seeding a Scuba play count of 5
		// puts the free chest on Scuba's Buy sign.
		File.WriteAllText(Path.Combine(play.folder, "PlayerPrefs.txt"), "theme_Scuba\tint\t5\n");
		play.Run("tap Inventory", "show", "tap Buy", "show", "tap Chest", "wait 3.5", "show", "tap Back", "tap Inventory", "show");
		Assert.Contains("Sign [chest]\n  Counter \"Get your free chest\"", play.Screen(0));
		Assert.Contains("\nUnlockCoins\n", play.Screen(1));
		// The regex admits 100 to 220 in steps of ten.
		Assert.Matches("rewardAmount \"(1[0-9]0|2[0-2]0)\"", play.Screen(2));
		// Going through the chest still counts the play, raising the seeded 5 to 6, after which
		// the sign is back to play with an empty hint.
		Assert.Contains("theme_Scuba\tint\t6", play.Prefs);
		Assert.Contains("Sign [play]\n  Hint\n", play.Screen(3));
	}

	[Fact]
	public void ChestsOpenACharacterForHundredCoinsAndCoinsWhenTheTimerIsDue () {
		// CheatCoins grants exactly the 100 coins a character chest costs, so after the round
		// Feature offers that chest. The second Feature visit follows CheatReward and offers the
		// coin chest instead.
		Play play = new Play().Run("tap Settings", Play.Cheats, "tap CheatCoins", "tap Back", Play.Round, "tap Feature", "show", "tap Chest", "wait 3.5", "show",
			"tap Back", "tap Settings", Play.Cheats, "tap CheatReward", "tap Back", "tap Feature", "show", "tap Chest", "wait 3.5", "show", "tap Back", "show");
		Assert.Contains("Unlock\n  Caption \"Open a chest for 100 coins\"\n  coinsNeeded \"100/100\"", play.Screen(0));
		Assert.Contains("coins \"0\"", play.Screen(1));
		// Opening spends all 100 coins and lands in Inventory on a new character, either Shark or
		// Robot, with a StarBurst.
		Assert.Matches("Inventory\n  Caption \"Characters\"\n  coins \"0\"\n  Name \"(Shark|Robot)\"\n(.*\n)*  StarBurst\n", play.Screen(1));
		Assert.Contains("UnlockCoins\n  Caption \"Free chest in\"\n  timeLeft \"240:00\"", play.Screen(2));
		// 1[0-2]0 admits 100, 110 or 120 coins.
		Assert.Matches("RewardCoins\n  Caption \"You got coins\"\n  rewardAmount \"1[0-2]0\"", play.Screen(3));
		// Back from the reward returns to the GameOver screen the round ended on.
		Assert.Contains("\nGameOver\n", play.Screen(4));
	}

	[Fact]
	public void FeatureIsChosenByCoinsAndTheBonusTimerAndCarriedOut () {
		Play play = new Play().Run(Play.Round, "show", "tap Feature", "show", "tap Back", "tap Settings", Play.Cheats, "tap CheatCoins", "tap Back", "show",
			"tap Settings", Play.Cheats, "tap CheatReward", "tap Back", "show");
		// With no coins and the timer not due, the feature sends to Inventory, as the next screen
		// shows.
		Assert.Contains("feature \"InventoryActive\"", play.Screen(0));
		Assert.Contains("\nInventory\n", play.Screen(1));
		// The 100 cheat coins switch it to the paid chest.
		Assert.Contains("feature \"SmashBuyActive\"", play.Screen(2));
		// Coins are still 100 here, so once the timer is due it outranks having enough coins.
		Assert.Contains("feature \"SmashFreeActive\"", play.Screen(3));
	}

	[Fact]
	public void FreeCoinsPlayAVideoForTwentyCoinsDoubledWithTheDoubler () {
		Play play = new Play().Run("tap FreeCoins", "show", "tap Back", "tap Settings", Play.Cheats, "tap CheatToggle", "tap Back", "tap Settings", "tap CoinDoubler",
			"show", "tap CoinDoubler", "tap Back", "tap FreeCoins", "show");
		Assert.Contains("Ads: video watched", play.output);
		// A fresh game has 0 coins, so the 20 shown is the whole video reward.
		Assert.Contains("coins \"20\"", play.Screen(0));
		Assert.Contains("RewardCoins\n  Caption \"You got coins\"\n  rewardAmount \"20\"", play.Screen(0));
		// With cheats on, the Settings tap takes the doubler: its button leaves the screen and the
		// repeat tap finds no object.
		Assert.DoesNotContain("CoinDoubler", play.Screen(1));
		Assert.Contains("No active object named CoinDoubler", play.output);
		// The doubled video pays 40 on top of the earlier 20, so 20 + 40 = 60.
		Assert.Contains("coins \"60\"", play.Screen(2));
		Assert.Contains("rewardAmount \"40\"", play.Screen(2));
	}

	[Fact]
	public void PurchasesAreAnsweredUnpaidAndRestoreRestoresNothing () {
		// Without c held, Restore goes to the store instead of opening the Cheat panel.
		Play play = new Play().Run("tap Settings", "tap CoinDoubler", "tap Restore", "show", "tap Back", "tap Inventory", "drag -6", "tap Buy", "show");
		Assert.Contains("Store: com.elvonia.Dive.CoinDoubler not bought (unpaid)", play.output);
		Assert.Contains("Store: nothing to restore", play.output);
		// The unpaid doubler keeps its button in Settings and writes nothing to prefs.
		Assert.Contains("  CoinDoubler\n", play.Screen(0));
		Assert.Contains("Store: com.elvonia.Dive.Robot not bought (unpaid)", play.output);
		Assert.Contains("Name \"Robot\" (dim)\n  Buy\n    Sign [buy]", play.Screen(1));
		Assert.DoesNotContain("coinDoubler", play.Prefs);
	}

	[Fact]
	public void CheatsToggleAddCoinsAndFreebiesMakeTheChestDueAndClearAll () {
		// Both pauses write notifications into the log, so splitting on the echoed pause command
		// separates what each produced.
		Play play = new Play().Run("tap Settings", Play.Cheats, "show", "tap CheatToggle", "tap CheatCoins", "tap CheatFreebie", "tap CheatReward", "show", "pause",
			"tap CheatClear", "show", "pause");
		Assert.Contains("Cheat\n  cheats \"Cheats OFF\"\n  freebieCount \"Freebies: 0\"", play.Screen(0));
		// CheatCoins adds 100 to a fresh game's 0.
		Assert.Contains("coins \"100\"", play.Screen(1));
		Assert.Contains("Cheat\n  cheats \"Cheats ON\"\n  freebieCount \"Freebies: 1\"", play.Screen(1));
		Assert.Contains("coins \"0\"", play.Screen(2));
		Assert.Contains("freebieCount \"Freebies: 0\"", play.Screen(2));
		// After CheatClear, no prefs key containing coins remains.
		Assert.DoesNotContain("coins", play.Prefs);
		string[] pauses = play.output.Split("> pause");
		// While the chest is due, the pause schedules no free-chest notification; after CheatClear
		// it is back at 14400 s, the 240:00 the coin timer counts from.
		Assert.DoesNotContain("Free chest", pauses[1]);
		Assert.Contains("Notification in 14400 s: Free chest", pauses[2]);
	}

	[Fact]
	public void SocialReportsTheRoundAndTheSocialButtonSignsInThenOpens () {
		// After the round and Restart, the first Social tap signs in and leaves Achievements at
		// the origin; the second tap, a second later, has moved it to y 120.
		Play play = new Play().Run(Play.Round, "tap Restart", "wait 1", "tap Social", "inspect Achievements", "tap Social", "wait 1", "inspect Achievements",
			"tap Leaderboard", "tap Achievements", "tap Quests");
		Assert.Contains("Social: signed in as local player", play.output);
		Assert.Contains("Achievements: position (0.00, 0.00, 0.00)", play.output);
		Assert.Contains("Achievements: position (0.00, 120.00, 0.00)", play.output);
		// The values follow from the 4-point round: the leaderboard gets 4, and the achievements
		// match 4 points out of 100, 200 and 500 and one game out of 100, as percentages.
		Assert.Contains("Social: leaderboard LEADERBOARD_ID 4", play.output);
		Assert.Contains("ACHIEVEMENT_SCORE_100_ID 4, ACHIEVEMENT_SCORE_200_ID 2, ACHIEVEMENT_SCORE_500_ID 0.8, ACHIEVEMENT_GAMES_100_ID 1", play.output);
		Assert.Contains("EVENT_GAMES_PLAYED_ID 1, EVENT_POINTS_SCORED_ID 4, EVENT_COINS_COLLECTED_ID 0", play.output);
	}

	[Fact]
	public void ReplayStartsAndStopsRecordingAndItsCaptionFollows () {
		// The second Replay tap comes after a trip to Settings and back, and it still stops the
		// recording and turns the caption back to Record.
		Play play = new Play().Run(Play.Round, "tap Replay", "wait 0.6", "show", "tap Settings", "tap Back", "tap Replay", "wait 0.6", "show");
		Assert.Contains("Replay \"Stop recording\"", play.Screen(0));
		Assert.Contains("Replay: recording", play.output);
		Assert.Contains("Replay: stopped", play.output);
		Assert.Contains("Replay \"Record\"", play.Screen(1));
	}

	[Fact]
	public void FriendCoinsShowTheFriendRewardCharacterAndItsText () {
		// Buying the character 9 steps along opens the FriendCoins screen again.
		Play play = new Play().Run("tap FriendCoins", "show", "inspect MonkeyIcon(Clone)", "tap Back", "tap Inventory", "drag -9", "tap Buy", "show");
		Assert.Contains("FriendCoins\n  Caption \"Friend coins\"\n  friend_desc1 \"Invite a friend and get 50 coins\"", play.Screen(0));
		Assert.Contains("MonkeyIcon(Clone): position (0.00, -0.10, 4.00)", play.output);
		Assert.Contains("\nFriendCoins\n", play.Screen(1));
	}

	[Fact]
	public void LeavingSchedulesTheNotificationsAndComingBackClearsThem () {
		Play play = new Play().Run("pause", "resume");
		// Pausing schedules three notifications in this order, at 14400 s (4 hours), 172800 s (2
		// days) and 604800 s (7 days), and resuming clears all three.
		Assert.Contains("> pause\nNotification in 14400 s: Free chest - Your free chest is ready\nNotification in 172800 s: Come back - The deep misses you\n"
			+ "Notification in 604800 s: A week already - Beat your best score\n> resume\nNotifications cleared: 3", play.output);
	}

	[Fact]
	public void MoreGamesAsksTheAdServiceAndRateUsOpensTheRatingPage () {
		// Fourteen alternating taps make seven trips to Settings and back after the round, before
		// the screen on which the feature is checked.
		string[] featureAgain = new string[14];
		for (int n = 0; n < 14; n++) featureAgain[n] = n % 2 == 0 ? "tap Settings" : "tap Back";
		// MoreGames is tapped first, then the tutorial is turned off and the steered round runs to
		// its end at 25 points.
		Play play = new Play().Run("tap MoreGames", Play.TutorialOff, "tap Start", Play.Steer("WWPWWRPRWPWRPWWWRWPWWRWPWRWWWWPWWWRWPWR"), "wait 60", featureAgain, "show", "tap Feature");
		Assert.Contains("> tap MoreGames\nAds: more games requested", play.output);
		Assert.Contains("scoreFinal \"Score: 25\\nBest: 25\"", play.Screen());
		Assert.Contains("feature \"RateUsActive\"", play.Screen());
		Assert.Contains("> tap Feature\nOpen URL: https://", play.output);
		// The rating flag is saved under the game's version, 0.1, the same version the title
		// shows.
		Assert.Contains("rated_0.1\tint\t1", play.Prefs);
	}

	/// <summary>
	/// Steering steps that, with the tutorial off, take a round to 101 points, as the test below
	/// asserts.
	/// </summary>
	const string HundredPoints = "WPRPWWWRWWPWWWWWWRWPWRWWWPWWRWPWWRPRPWWWRWPWRWPWRWPWRPWRWPWWWWRPWWRPRPWWW";

	[Fact]
	public void HundredPointsUnlockCenturionAtTheEndOfTheRound () {
		// The first show comes straight after the steering, while the round's score and collect
		// message are up; the second, after waiting the round out, is the Inventory with Centurion
		// unlocked.
		Play play = new Play().Run(Play.TutorialOff, "tap Start", Play.Steer(HundredPoints), "show", "release mouse", "wait 60", "show");
		Assert.Contains("score \"101\"", play.Screen(0));
		Assert.Contains("collectmessage \"Centurion!\"", play.Screen(0));
		// A fresh game starts at 0 coins, so the 6 here are what the round collected.
		Assert.Contains("Inventory\n  Caption \"Characters\"\n  coins \"6\"\n  Name \"Centurion\"\n  Buy\n    Sign [play]", play.Screen());
		Assert.Contains("  StarBurst\n", play.Screen());
		Assert.Contains("theme_Centurion\tint\t1", play.Prefs);
	}

	[Fact]
	public void SceneButtonCallsReachGameControl () {
		// Each send names a game method and, where given, its argument.
		Play play = new Play().Run("send AddKey 2", "send UpdateTitle Hello", "show", "send RewardBonus 2", "show", "send ClaimReward 30", "show",
			"send RewardCoinsMenuAfter", "show", "send GameQuickStart", "wait 2", "show");
		Assert.Contains("keys\tint\t2", play.Prefs);
		Assert.Contains("title \"Hello\"", play.Screen(0));
		// RewardBonus 2 shows a reward of 100 and credits it: after ClaimReward 30 the coins stand
		// at 130, that is 100 + 30.
		Assert.Contains("rewardAmount \"100\"", play.Screen(1));
		Assert.Contains("coins \"130\"", play.Screen(2));
		Assert.Contains("rewardAmount \"30\"", play.Screen(2));
		Assert.Contains("\nGameOver\n", play.Screen(3));
		// GameQuickStart starts a round, and with the tutorial still on in a fresh game it first
		// asks the tutorial question.
		Assert.Contains("\nTutorialQuestion\n", play.Screen(4));
	}

	[Fact]
	public void SecondEggUnlocksBunnyAtTheEndOfTheRound () {
		Play play = new Play();
		// Seeding one egg makes the egg found in the steered round the second, 2/2.
		File.WriteAllText(Path.Combine(play.folder, "PlayerPrefs.txt"), "specialeggs\tint\t1\nspecialboots\tint\t2\n");
		play.Run(Play.TutorialOff, "tap Start", Play.Steer("PWRWWWWPWPWRRRWPPWPPWRWWWRPWWWPWWRWPPWRWWRPRPRPPWRWPWWWRWRWPPRWRWPWRWPWPRWRWPWWWW"), "show", "release mouse", "wait 60", "show");
		Assert.Contains("collectmessage \"2/2 eggs\"", play.Screen(0));
		Assert.Contains("Inventory\n  Caption \"Characters\"\n  coins \"4\"\n  Name \"Bunny\"\n  Buy\n    Sign [play]", play.Screen());
		Assert.Contains("theme_Bunny\tint\t1", play.Prefs);
		// Unlocking Bunny sets the egg count back to 0.
		Assert.Contains("specialeggs\tint\t0", play.Prefs);
	}
}
