/*
 * Calls the game services in-process rather than through Play, each test on its own prefs file.
 * Assigning PlayerPrefs.path to itself sits where a restart would; the service is then initialized
 * again, so the following asserts read what was kept.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's own services (translation, tracker, bonus timer, rating), each over a fresh prefs file.
public class ServicesTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so every test begins on an empty temp file;
	/// parallel runs are off because the path is static and shared.
	/// </summary>
	public ServicesTests () {
		PlayerPrefs.path = Path.GetTempFileName();
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void LanguageChangeIsKeptAndPicksItsFont () {
		Font english = new Font(), other = new Font();
		eTranslate.Initialize(english, other);
		Assert.Equal("Score", eTranslate.Translate("score"));
		eTranslate.ChangeLanguage("German");
		Assert.Equal("Punkte", eTranslate.Translate("score"));
		Assert.Same(english, eTranslate.activeFont);
		// German keeps the first font, in bold; Japanese switches to the second font, in normal
		// style.
		Assert.Equal(FontStyle.Bold, eTranslate.fontStyle);
		eTranslate.ChangeLanguage("Japanese");
		PlayerPrefs.path = PlayerPrefs.path;
		eTranslate.Initialize(english, other);
		Assert.Equal("スコア", eTranslate.Translate("score"));
		Assert.Same(other, eTranslate.activeFont);
		Assert.Equal(FontStyle.Normal, eTranslate.fontStyle);
	}

	[Fact]
	public void MissingTranslationFallsBackToEnglishThenToTheId () {
		// Null fonts are enough here because only text lookups are checked.
		eTranslate.Initialize(null, null);
		eTranslate.ChangeLanguage("Klingon");
		Assert.Equal("Best", eTranslate.Translate("best"));
		Assert.Equal("no_such_text", eTranslate.Translate("no_such_text"));
	}

	[Fact]
	public void BonusTimerCountsDownFromResetAndIsDueAfterReady () {
		eBonusTimer.Initialize();
		// 239:59 is allowed in case a second passes between Initialize and the reading.
		Assert.Matches(new Regex(@"^(240:00|239:59)$"), eBonusTimer.MinutesToGo());
		eBonusTimer.Ready();
		Assert.Equal("0:00", eBonusTimer.MinutesToGo());
		PlayerPrefs.path = PlayerPrefs.path;
		eBonusTimer.Initialize();
		// A due timer is still due after the reload.
		Assert.Equal("0:00", eBonusTimer.MinutesToGo());
		eBonusTimer.Reset();
		Assert.Matches(new Regex(@"^(240:00|239:59)$"), eBonusTimer.MinutesToGo());
	}

	[Fact]
	public void RatingIsKeptPerVersion () {
		// Rated state is stored per version: rating 1.0 leaves 1.1 unrated, and 1.0 is still rated
		// after the reload.
		eRating.Initialize("1.0", "https://example.com/rate");
		Assert.False(eRating.IsRated());
		eRating.Show();
		Assert.True(eRating.IsRated());
		eRating.Initialize("1.1", "https://example.com/rate");
		Assert.False(eRating.IsRated());
		PlayerPrefs.path = PlayerPrefs.path;
		eRating.Initialize("1.0", "https://example.com/rate");
		Assert.True(eRating.IsRated());
	}

	[Fact]
	public void TrackedValuesAddUpAndAreKept () {
		// The increments made with false and with true both survive the reload, giving 1 + 2 = 3;
		// SetInt replaces the value, and a missing key returns the given default.
		eTracker.IncrInt("games_played", 1, false);
		eTracker.IncrInt("games_played", 2, true);
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal(3, eTracker.GetInt("games_played", 0));
		eTracker.SetInt("games_played", 7, false);
		Assert.Equal(7, eTracker.GetInt("games_played", 0));
		Assert.Equal(5, eTracker.GetInt("coins_collected", 5));
	}
}
