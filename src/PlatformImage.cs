/*
 * Sets the attached Image's sprite to androidImage when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformImage : MonoBehaviour {
	
	public Sprite iosImage;
	public Sprite androidImage;
	
	Image mainImage;
	
	void Awake () {
		mainImage = GetComponent<Image>();
		mainImage.sprite = androidImage;
	}
}
