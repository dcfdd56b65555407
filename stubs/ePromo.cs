// Stand-in for the cross-promotion server: it has no offer.
using UnityEngine;

/// <summary>
/// Only Download changes state, setting clicked; FreeGame answers false.
/// </summary>
public static class ePromo {
	public static bool fresh;
	public static bool ready;
	public static bool clicked;
	public static string offer = string.Empty;
	public static Texture2D iconTexture;
	public static Sprite iconSprite;

	public static void Initialize (string game, string platform) {
	}

	public static bool FreeGame () {
		return false;
	}

	public static void Download () {
		clicked = true;
		Debug.Log("Promo: download requested");
	}
}
