/*
 * Displays a slowly spinning theme icon. One method builds it from GameControl's upsell theme; the
 * other looks the theme up by name. Each call replaces any previous icon.
 */
using UnityEngine;

public class UpsellIcon : MonoBehaviour {

	private Transform icon;
	private GameControl gameControl;
	
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}
	
	void UpdateUpsellIcon () {
		if (icon != null) {
			Destroy(icon.gameObject);
		}
		icon = Instantiate(gameControl.themes[gameControl.upsellID].icon, Vector3.zero, Quaternion.identity);
		icon.parent = transform;
		// Four times larger, turned -90 degrees about Y, and placed 4 units forward and 0.1 down
		// from this object.
		icon.localScale = new Vector3(4 , 4, 4);
		icon.Rotate(new Vector3(0, -90, 0));
		icon.localPosition = new Vector3(0, -0.1f, 4);
	}
	
	void UpdateFriendRewardIcon (string themeName) {
		if (icon != null) {
			Destroy(icon.gameObject);
		}
		// Converts the theme name into an index into gameControl.themes.
		int order = gameControl.ThemeGetOrder(themeName);
		icon = Instantiate(gameControl.themes[order].icon, Vector3.zero, Quaternion.identity);
		icon.parent = transform;
		icon.localScale = new Vector3(4, 4, 4);
		icon.Rotate(new Vector3(0, -90, 0));
		icon.localPosition = new Vector3(0, -0.1f, 4);
	}
	
	void Update () {
		if (icon != null) {
			// Turns the icon at 45 degrees per second about its own Y axis.
			icon.Rotate(0, 45*Time.deltaTime, 0);
		}
	}
}
