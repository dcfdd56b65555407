/*
 * Adjusts a particle trail whenever GameControl reports that dashing has changed. The handler is
 * attached while the object is enabled.
 */
using UnityEngine;

public class Trail : MonoBehaviour {
	
	private GameControl gameControl;
	private ParticleSystem mySystem;
	
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		mySystem = gameObject.GetComponent<ParticleSystem>();
	}
	
	void OnEnable () {
		gameControl.dashListener += new GameControl.DashListener(DashingChanged);
	}
	
	void DashingChanged (bool dashing) {
		// Speed follows the downward scroll but never drops below 4; for example, a scroll y of
		// -10 gives 10.
		mySystem.startSpeed = Mathf.Max(-gameControl.scrollVector.y, 4);
		if (dashing) {
			mySystem.emissionRate = 60;
		} else {
			mySystem.emissionRate = 10;
		}
	}
	
	void OnDisable () {
		// Removing a new delegate for the same method and target detaches the one added in
		// OnEnable.
		gameControl.dashListener -= new GameControl.DashListener(DashingChanged);
	}
}
