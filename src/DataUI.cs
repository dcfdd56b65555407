using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one of GameControl's values (GetData) in its Text, refreshed on every change.
/// </summary>
public class DataUI : MonoBehaviour {
	
	public string data;
	
	private Text myLabel;
	private GameControl gameControl;
	
	void Awake () {
		myLabel = gameObject.GetComponentInChildren<Text>();
		gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
	}
	
	void UpdateUI () {
		if (myLabel) {
			myLabel.text = gameControl.GetData(data);
		}
	}
	
	void OnEnable () {
		gameControl.updateUIListener += UpdateUI;
		UpdateUI();
	}
	
	void OnDisable () {
		gameControl.updateUIListener -= UpdateUI;
	}
}
