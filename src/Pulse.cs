/*
 * Pulses uniform scale between 1 - 2*delta and 1 on a real-time sine, so delta 0.1 gives 0.8 to
 * 1.0.
 */
using UnityEngine;

public class Pulse : MonoBehaviour {
	
	public float delta = 0.1f;
	public float speed = 20.0f;

	void Update () {
		float scale = 1.0f - delta + Mathf.Sin(Time.realtimeSinceStartup * speed) * delta;
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
