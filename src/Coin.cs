using UnityEngine;

/// <summary>
/// A coin, or a special (named after what it counts), picked up by the player.
/// </summary>
public class Coin : MonoBehaviour {
	
	public bool special;
	
	private GameControl gameControl;
	
	void Awake () {
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.transform.tag != "Player") {
			return;
		}
		if (special) {
			gameControl.AddSpecial(gameObject.name);
		} else {
			gameControl.AddCoin(gameControl.coinDoubler ? 2 : 1);
		}
		gameObject.SetActive(false);
	}
}
