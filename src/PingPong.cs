using UnityEngine;

public class PingPong : MonoBehaviour {
	public float delay;
	public float duration = 1.0f;
	public Vector3 endOffset;
	Vector3 startPos;
	Vector3 endPos;
	Vector3 delta;
	string state = "initialize";
	
	void Start () {
		startPos = transform.position;
		endPos = startPos + endOffset;
		state = "ready";
		OnEnable();
	}
	
	void Update () {
		transform.position += delta * Time.deltaTime;
		// Turns back at the end it is heading for, so it swings between startPos and endPos.
		Vector3 target = Vector3.Dot(delta, endOffset) > 0 ? endPos : startPos;
		if (Vector3.Dot(target - transform.position, delta) <= 0) {
			delta = -delta;
		}
	}
	
	void OnEnable () {
		// Skips the first enable, which Unity runs before Start records startPos; Start runs it then.
		if (state == "initialize") {
			return;
		}
		transform.position = startPos;
		// Covers endOffset in duration seconds, e.g. (0,10,0) over 2 s moves 5 units per second.
		delta = endOffset / duration;
	}
}
