// Stand-in for the sign-in, leaderboard and achievement service: a local player signs in at once and the
// best reported values are kept for this run.
using System.Collections.Generic;
using UnityEngine;

public static class eSocial {
	static bool loggedIn;
	static Dictionary<string, float> best = new Dictionary<string, float>();

	public static void Initialize (string gameID, string version) {
	}

	public static bool LoggedIn () {
		return loggedIn;
	}

	public static void Login () {
		loggedIn = true;
		Debug.Log("Social: signed in as local player");
	}

	static void Keep (string id, float value) {
		if (!best.ContainsKey(id) || value > best[id]) best[id] = value;
	}

	public static void ReportScore (int score, string leaderboardID) {
		Keep(leaderboardID, score);
	}

	public static void ReportProgress (string achievementID, float percent) {
		Keep(achievementID, percent);
	}

	public static void ShowUI () {
		Debug.Log("Social: leaderboard " + string.Join(", ", Entries("LEADERBOARD")));
	}

	public static void ShowAchievementsUI () {
		Debug.Log("Social: achievements " + string.Join(", ", Entries("ACHIEVEMENT")));
	}

	static List<string> Entries (string prefix) {
		List<string> entries = new List<string>();
		foreach (KeyValuePair<string, float> kv in best) {
			if (kv.Key.StartsWith(prefix)) entries.Add(kv.Key + " " + kv.Value);
		}
		return entries;
	}
}
