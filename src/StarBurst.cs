/*
 * Pulses scale between 0.8 and 1.1 on a real-time sine and spins about Z at spinSpeed degrees per
 * second.
 */
using UnityEngine;

public class StarBurst : MonoBehaviour {
	
	public float scaleSpeed = 20.0f;
	public float spinSpeed = 30.0f;
	
	float scale = 1.0f;

	void Update () {
		scale = 0.95f + Mathf.Sin(Time.realtimeSinceStartup * scaleSpeed) * 0.15f;
		transform.localScale = new Vector3(scale, scale, scale);
		transform.Rotate(0, 0, Time.deltaTime * spinSpeed);
	}
}
