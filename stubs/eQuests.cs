// Stand-in for the quest service: counts each event; no quest is ever claimed here.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class eQuests {
	public static event Action<string> onClaimed;
	static Dictionary<string, uint> counts = new Dictionary<string, uint>();

	public static void IncrementEvent (string eventID, uint amount) {
		counts.TryGetValue(eventID, out uint count);
		counts[eventID] = count + amount;
	}

	public static void UpdateQuests () {
	}

	public static void ViewQuests () {
		List<string> entries = new List<string>();
		foreach (KeyValuePair<string, uint> kv in counts) entries.Add(kv.Key + " " + kv.Value);
		Debug.Log("Quests: " + string.Join(", ", entries));
	}
}
