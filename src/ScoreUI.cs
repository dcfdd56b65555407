/*
 * Shows the score as text in the child label. It reads gameControl.score in Awake and on every
 * enable. UpdateScoreUI writes whatever value it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour {
	
	private Text myLabel;
	private GameControl gameControl;
	
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		myLabel = gameObject.GetComponentInChildren<Text>();
		if (myLabel) {
			myLabel.text = string.Empty + gameControl.score;
		}
	}
	
	void UpdateScoreUI (int newScore) {
		if (myLabel) {
			// Prefixing an empty string turns the int into its decimal text.
			myLabel.text = string.Empty + newScore;
		}
	}
	
	void OnEnable () {
		UpdateScoreUI(gameControl.score);
	}
}
