using UnityEngine;

/// <summary>
/// Counts kept across plays (games, points, minutes...), saved in PlayerPrefs; reported ones are logged.
/// </summary>
public static class eTracker {
	
	const string prefix = "tracker_";
	
	public static void Initialize () {
	}
	
	public static int GetInt (string key, int defaultValue) {
		return PlayerPrefs.GetInt(prefix + key, defaultValue);
	}
	
	public static void SetInt (string key, int value, bool report) {
		PlayerPrefs.SetInt(prefix + key, value);
		if (report) {
			Debug.Log("TRACKER: " + key + " = " + value);
		}
	}
	
	public static void IncrInt (string key, int amount, bool report) {
		SetInt(key, GetInt(key, 0) + amount, report);
	}
}
