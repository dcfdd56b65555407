/*
 * Moves a scene object sideways across the scrolling world. Init places the object and chooses its
 * travel direction and facing from which side of x = 0 it starts on. Update applies GameControl's
 * scroll each frame and the object's own sideways motion when not dashing. It wraps the object
 * back by wrapDistance and deactivates it once it falls below y -10.
 */
using UnityEngine;

public class Scroller : MonoBehaviour {
	
	public float wrapDistance = 4.0f;
	public float sideSpeed = 4.0f;
	public bool noFlip;
	public bool flipAroundY;
	
	Vector3 moveVector;
	float direction = 1.0f;
	Vector3 startPos;
	
	GameControl gameControl;
	
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}
	
	void Init (Vector3 newPos) {
		// An object placed left of zero travels right (+1), and an object at zero or to its right
		// travels left (-1).
		if (newPos.x < 0) {
			direction = 1;
		} else {
			direction = -1;
		}
		moveVector = new Vector3(direction * sideSpeed, 0, 0);
		// Flip the sprite 180 if the camera is upside down.
		float euler = 0.0f;
		// Treats a camera rolled within 5 degrees of 180 as upside down and adds a 180-degree X
		// tilt to every facing.
		if (Mathf.Abs(Mathf.DeltaAngle(Camera.main.transform.eulerAngles.z, 180.0f)) < 5.0f) {
			euler = 180.0f;
		}
		if (noFlip) {
			// Do nothin !
		} else if (direction == 1) { // Facing right?
		// flip it
			if (flipAroundY) {
				// Right-moving objects are mirrored by a 180-degree turn about Y, or about Z when
				// flipAroundY is false.
				transform.localEulerAngles = new Vector3(euler, 180, 0);
			} else {
				transform.localEulerAngles = new Vector3(euler, 0, 180);
			}
		} else { // Facing left.
			transform.localEulerAngles = new Vector3(euler, 0, 0);
		}
		transform.position = newPos;
		startPos = transform.position;
	}
	
	void Update () {
		transform.position += gameControl.scrollVector * Time.deltaTime * gameControl.timeMultiplier;
		// Own sideways motion pauses during a dash; the world scroll still applies.
		if (!gameControl.dashing) {
			transform.position += moveVector * Time.deltaTime * gameControl.timeMultiplier;
		}
		if (transform.position.y < -10) {
			gameObject.SetActive(false);
		}
		if (wrapDistance > 0) {
			// Distance travelled in the direction of motion. For example, with start x -2,
			// direction 1 and wrap 4, reaching x 2 snaps the object back to -2.
			float relativeDistance = (transform.position.x - startPos.x) * direction;
			if (relativeDistance >=wrapDistance) {
				transform.position -= new Vector3(wrapDistance, 0, 0) * direction;
			}
		}
	}
}
