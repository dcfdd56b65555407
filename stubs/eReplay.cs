// Stand-in for the device's screen recording service: recording starts and stops at once.
using System;
using UnityEngine;

public static class eReplay {
	public static event Action onRecordingStartedEvent;
	public static bool isPrimed;

	public static void Initialize () {
	}

	public static bool Available () {
		return true;
	}

	public static void Prime () {
		isPrimed = true;
	}

	public static void StartRecording () {
		Debug.Log("Replay: recording");
		if (onRecordingStartedEvent != null) onRecordingStartedEvent();
	}

	public static void StopRecording () {
		isPrimed = false;
		Debug.Log("Replay: stopped");
	}
}
