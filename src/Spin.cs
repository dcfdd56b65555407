/*
 * Spins the object by spinVector degrees per second, scaled by turbo. A turbo set to anything
 * other than 1 eases back toward 1, and each enable restores the starting turbo.
 */
using UnityEngine;

public class Spin : MonoBehaviour {
	
	public Vector3 spinVector = new Vector3(0, 0, 180);
	public float turbo = 1.0f;
	
	private float turboStart = 1.0f;
	
	private string state = "initialize";
	
	void Awake () {
		turboStart = turbo;
		state = "ready";
	}
	
	void Update () {
		transform.Rotate(spinVector * turbo * Time.deltaTime);
		if (turboStart != 1) {
			// Closes half the gap to 1 per second; for example, a turbo of 3 becomes about 2.99
			// after a 0.01 s frame.
			turbo += (1.0f-turbo) * Time.deltaTime * 0.5f;
		}
	}
	
	void OnEnable () {
		if (state == "initialize") {
			return;
		}
		turbo = turboStart;
	}
}
