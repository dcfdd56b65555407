/*
 * Makes the Image fade back and forth between startColor and endColor. ChangeColor swaps the
 * target every duration seconds, and Update cross-fades toward it, ignoring time scale and
 * including alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulseColor : MonoBehaviour {
	
	public Color startColor;
	public Color endColor;
	public float duration;
	
	private Image image;
	private Color targetColor;
	
	void Start () {
		image = GetComponent<Image>();
		image.color = startColor;
		targetColor = endColor;
		Invoke("ChangeColor", duration);
	}
	
	void Update () {
		// Restarts the cross-fade toward the current target every frame, lasting duration seconds.
		image.CrossFadeColor(targetColor, duration, true, true);
	}
	
	void ChangeColor () {
		if (targetColor == endColor) {
			targetColor = startColor;
		} else {
			targetColor = endColor;
		}
		// Reschedules itself, so the swap repeats for as long as the object exists.
		Invoke("ChangeColor", duration);
	}
}
