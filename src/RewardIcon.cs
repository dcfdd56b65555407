/*
 * Shows the current theme's icon as a child of this object. Each enable destroys the previous icon
 * and instantiates themes[themeID].icon at the local origin with unit scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardIcon : MonoBehaviour {
	
	private Transform icon;
	private GameControl gameControl;
	
	string state = "initialize";
	
	// Use this for initialization
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		state = "ready";
		OnEnable();
	}
	
	void OnEnable () {
		// Skips enables that run before Awake has found GameControl; Awake calls OnEnable itself
		// once it is ready.
		if (state == "initialize") {
			return;
		}
		// Removes the previous copy so that repeated enables never stack icons.
		if (icon != null) {
			Destroy(icon.gameObject);
		}
		
		icon = Instantiate(gameControl.themes[gameControl.themeID].icon, Vector3.zero, Quaternion.identity);
		icon.parent = transform;
		icon.localPosition = Vector3.zero;
		icon.localScale = Vector3.one;		
	}
}
