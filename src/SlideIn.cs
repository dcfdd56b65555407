/*
 * Slides an object into its resting local position over duration seconds after delay. The timing
 * uses real time, so time scale has no effect. Awake records the positions and each enable
 * restarts the slide. With reverse set, the object instead slides out from rest by amplitude.
 */
using UnityEngine;

public class SlideIn : MonoBehaviour {
	
	public float delay = 0.0f;
	public Vector3 amplitude = new Vector3(0, -200, 0);
	public float duration = 2.0f;
	public bool reverse;

	Vector3 startPos;
	Vector3 endPos;
	
	Vector3 delta = Vector3.zero;
	string state = "initialize";
	float startTime;
	
	void Awake () {
		// Normally starts offset by amplitude and ends at the position set in the editor.
		startPos = transform.localPosition + amplitude;
		endPos = transform.localPosition;
		if (reverse) {
			startPos = transform.localPosition;
			endPos = transform.localPosition + amplitude;
			// Negating the amplitude makes delta point away from rest, so a reversed slide leaves
			// rest instead of arriving.
			amplitude = -amplitude;
		}
		state = "ready";
		OnEnable();
	}
	
	void Update () {
		if (state == "initialize") {
			return;
		}
        if (Time.realtimeSinceStartup < startTime) {
			return;
		}
        // Clamping holds the object at the end. For example, amplitude (0,-200,0) over 2 s starts
        // 200 below and rises 100 per second.
        float elapsed = Mathf.Clamp(Time.realtimeSinceStartup - startTime, 0, duration);
		if (elapsed <= duration) {
            transform.localPosition = startPos + delta * (elapsed);
        }
    }
	
	void OnEnable () {
		// Ignores enables that come before Awake has recorded the positions.
		if (state == "initialize") {
			return;
		}
		delta = -amplitude/duration;
        transform.localPosition = startPos;
        startTime = Time.realtimeSinceStartup + delay;
    }
}
