/*
 * Shows and hides a fan of social buttons behind a platform image. Awake stores each button's
 * layout position and collapses it to the centre. Toggle switches between showing and hiding; if
 * the player is not logged in, it asks eSocial to log in instead. Update eases each button toward
 * its stored position or back to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SocialButtons : MonoBehaviour {
	
	public Image platformImage;
	public Sprite apple;
	public Sprite google;
	public GameObject[] buttons;
	
	/// <summary>
	/// Holds each button's layout position at the same index as buttons.
	/// </summary>
	private List<Vector3> origPos;
	/// <summary>
	/// Stays "awake" only until Awake runs; after that it is "show" or "hide".
	/// </summary>
	private string state = "awake";
	
	void Awake () {
		platformImage.sprite = google;
		origPos = new List<Vector3>();
		foreach (GameObject b in buttons) {
			origPos.Add(b.transform.localPosition);
			b.transform.localPosition = Vector3.zero;
		}
		state = "hide";
	}
	
	void Update () {
		if (state == "show") {
			for (int i = 0; i < buttons.Length; i++) {
				// Each frame covers 10*deltaTime of the remaining gap, giving an ease-out motion.
				buttons[i].transform.localPosition += (origPos[i] - buttons[i].transform.localPosition) * Time.deltaTime * 10;
			}
		} else if (state == "hide") {
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].transform.localPosition += (Vector3.zero - buttons[i].transform.localPosition) * Time.deltaTime * 10;
			}
		}
	}
	
	public void DelayedToggle () {
		// Repeated calls within half a second collapse into a single toggle.
		CancelInvoke("Toggle");
		Invoke("Toggle", 0.5f);
	}
	
	public void Toggle () {
		if (state == "show") {
			state = "hide";
		} else if (eSocial.LoggedIn()) {
			state = "show";
		} else {
			// Login does not change the state; the buttons open only on a later toggle once logged
			// in.
			eSocial.Login();
		}
	}
	
	void HideButtons () {
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].transform.localPosition = Vector3.zero;
		}
		state = "hide";
	}
	
	void OnEnable () {
		// After Awake, re-enabling snaps the buttons shut instead of leaving them where they were.
		if (state != "awake") {
			HideButtons();
		}
	}
}
