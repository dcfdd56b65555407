using System;
using UnityEngine;

/// <summary>
/// The wait for the next free chest, by the real clock; its due time is kept in PlayerPrefs.
/// </summary>
public static class eBonusTimer {
	
	const int periodSeconds = 4 * 60 * 60;
	static DateTime due;
	
	public static void Initialize () {
		string saved = PlayerPrefs.GetString("bonusTimerDue", string.Empty);
		if (saved == string.Empty) {
			Reset();
		} else {
			due = new DateTime(long.Parse(saved), DateTimeKind.Utc);
		}
	}
	
	public static void Reset () {
		SetDue(DateTime.UtcNow.AddSeconds(periodSeconds));
	}
	
	public static void Ready () {
		SetDue(DateTime.UtcNow);
	}
	
	static void SetDue (DateTime newDue) {
		due = newDue;
		PlayerPrefs.SetString("bonusTimerDue", string.Empty + due.Ticks);
	}
	
	/// <summary>
	/// The time left as "m:ss", "0:00" once the chest is due.
	/// </summary>
	public static string MinutesToGo () {
		int seconds = (int)Math.Ceiling((due - DateTime.UtcNow).TotalSeconds);
		if (seconds <= 0) {
			return "0:00";
		}
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
	
	public static void AddNotification (string title, string message) {
		int seconds = (int)Math.Ceiling((due - DateTime.UtcNow).TotalSeconds);
		if (seconds > 0) {
			eNotifications.Schedule(seconds, title, message);
		}
	}
}
