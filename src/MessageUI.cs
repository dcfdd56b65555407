/*
 * Shows GameControl's current message in the child Text label each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageUI : MonoBehaviour {
	
	private Text myLabel;
	private GameControl gameControl;
	
	void Awake () {
		myLabel = gameObject.GetComponentInChildren<Text>();
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}
	
	void OnEnable () {
		if (myLabel) {
			myLabel.text = gameControl.message;
		}	
	}

}
