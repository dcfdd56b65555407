using UnityEngine;

/// <summary>
/// The "rate us" page: opened once per version, which then counts as rated.
/// </summary>
public static class eRating {
	
	static string version = string.Empty;
	static string url = string.Empty;
	
	public static void Initialize (string newVersion, string newUrl) {
		version = newVersion;
		url = newUrl;
	}
	
	public static bool IsRated () {
		return PlayerPrefs.GetInt("rated_" + version, 0) == 1;
	}
	
	public static void Show () {
		PlayerPrefs.SetInt("rated_" + version, 1);
		Application.OpenURL(url);
	}
}
