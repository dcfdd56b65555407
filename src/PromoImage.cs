/*
 * On each enable, copies ePromo's icon sprite onto this Image once ePromo.iconTexture is non-null.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoImage : MonoBehaviour {
	
	Image myImage;
	
	void Awake () {
		myImage = gameObject.GetComponent<Image>();
	}
	
	void UpdateImage () {
		if (ePromo.iconTexture != null && myImage != null) {
			myImage.sprite = ePromo.iconSprite;
		}
	}
	
	void OnEnable () {
		UpdateImage();
	}
}
