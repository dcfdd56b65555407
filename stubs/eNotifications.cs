// Stand-in for the device's local notifications: scheduled ones are kept and logged, not shown.
using System.Collections.Generic;
using UnityEngine;

public static class eNotifications {
	static List<string> scheduled = new List<string>();

	public static void Initialize (Color color, string icon) {
	}

	public static void Schedule (int seconds, string title, string message) {
		scheduled.Add(title);
		Debug.Log("Notification in " + seconds + " s: " + title + " - " + message);
	}

	public static void Clear () {
		Debug.Log("Notifications cleared: " + scheduled.Count);
		scheduled.Clear();
	}
}
