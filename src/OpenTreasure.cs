/*
 * Drives the treasure-chest screen. OnEnable chooses which buttons show for the current reward and
 * rewinds the chest animations. Open hides the buttons, plays the animations and sound, and then
 * calls NextMenu after secondsBeforeNextMenu, which hands over to GameControl.Reward.
 */
using UnityEngine;

public class OpenTreasure : MonoBehaviour {

	public GameObject[] buttonsToHide;
	public Animation[] animationToPlay;
	public AudioClip openSound;
	public float secondsBeforeNextMenu = 3.0f;

	GameControl gameControl;
	
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}
	public void Open () {
		foreach (GameObject go in buttonsToHide) {
			go.SetActive(false);
		}
		foreach (Animation a in animationToPlay) {
			a.Play();
		}
		if (openSound) {
			gameControl.SoundPlay(openSound);
		}
		// Special something for character.
		if (gameControl.reward == "character") {
			gameControl.AddCoin(-100);
			eTracker.IncrInt("chests_unlocked", 1, true);
			eQuests.IncrementEvent("YOUR_PLAY_GAMES_EVENT_ID", 1);
		}
		// Gives the opening animation time to play before the reward menu takes over.
		Invoke("NextMenu", secondsBeforeNextMenu);
	} // Open
	
	public void NextMenu () {
		gameControl.Reward();
	}
	
	void OnEnable () {
		// Show / Hide the buttons.
		foreach (GameObject go in buttonsToHide) {
			// For a character reward, every button except "Free" is shown; otherwise only "Free"
			// is shown.
			if (gameControl.reward == "character") {
				if (go.name == "Free") {
					go.SetActive(false);
				} else {
					go.SetActive(true);
				}
			} else {
				if (go.name == "Free") {
					go.SetActive(true);
				} else {
					go.SetActive(false);
				}
			}
		}
		// Get the chest back to normal.
		foreach (Animation a in animationToPlay) {
			// Samples the clip at its first frame with full weight, then disables the state, so
			// the chest holds its closed pose without playing.
			AnimationState state = a[a.clip.name];
			state.enabled = true;
			state.weight = 1.0f;
			state.normalizedTime = 0.0f;
			a.Sample();
			state.enabled = false;
		}
	}
}
