/*
 * Dims or restores this object's Image and Text depending on the setting named by data. OnEnable
 * reads that setting from GameControl. A value of "off" gives alpha 0.2 and anything else gives
 * full alpha. The RGB values are kept, and UpdateUI reapplies the same logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOffUI : MonoBehaviour {
	
	public string data;
	
	Image image;
	Text text;
	GameControl gameControl;
	
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		image = gameObject.GetComponent<Image>();
		text = gameObject.GetComponent<Text>();
	}
	void OnEnable () {
		// Full opacity unless the setting reads "off", which drops alpha to 0.2.
		float a = 1.0f;
		if (gameControl.GetData(data) == "off") {
			a = 0.20f;
		}
		if (image) {
			image.color = new Color(image.color.r, image.color.g, image.color.b, a);
		}
		if (text) {
			text.color = new Color(text.color.r, text.color.g, text.color.b, a);
		}
	}
	void UpdateUI () {
		OnEnable();
	}
}
