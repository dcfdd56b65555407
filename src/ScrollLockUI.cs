/*
 * Pulls a dragged UI element back after it is moved below its starting y. The anchored position is
 * recorded in Awake and restored on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollLockUI : MonoBehaviour {
	
	private RectTransform rectTransform;
	private Vector2 origPos;
	
	void Awake () {
		rectTransform = GetComponent<RectTransform>();
		if (rectTransform) {
			origPos = rectTransform.anchoredPosition;
		}
	}
	
	void Update () {
		if (rectTransform == null) {
			return;
		}
		// Only drops below the original y trigger the pull. Each frame closes 2*deltaTime of the
		// gap, so at dt 0.02 a 100-unit gap shrinks by 4.
		if (rectTransform.anchoredPosition.y < origPos.y) {
			rectTransform.anchoredPosition += (origPos-rectTransform.anchoredPosition) * 2 * Time.deltaTime;
		}
	}
	
	void OnEnable () {
		if (rectTransform == null) {
			return;
		}
		rectTransform.anchoredPosition = origPos;
	}
}
