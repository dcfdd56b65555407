/*
 * Applies eTranslate's active font and style to the child label on Awake, on every enable and on
 * each UpdateUI call. The label text is replaced only when stringID is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateUI : MonoBehaviour {
	
	public string stringID;
	private Text myLabel;
	
	void Awake () {
		myLabel = gameObject.GetComponentInChildren<Text>();
		UpdateUI();
	}
	
	void UpdateUI () {
		if (myLabel) {
			myLabel.font = eTranslate.activeFont;
			myLabel.fontStyle = eTranslate.fontStyle;
			// Without a stringID, the label keeps its existing text and only the font changes.
			if (stringID != string.Empty) {
				myLabel.text = eTranslate.Translate(stringID);
			}
		}
	}
	
	void OnEnable () {
		UpdateUI();
	}
}
