// Stand-in for the ad service (banners, interstitials, rewarded videos, more games): answers at once,
// shows nothing; a video counts as watched.
using System;
using UnityEngine;

public static class eAds {
	public static event Action onVideoSuccess;
	public static event Action onVideoFailed;

	public static void Initialize () {
	}

	public static void BannerShow (bool show) {
		Debug.Log("Ads: banner " + (show ? "shown" : "hidden"));
	}

	public static void InterShow () {
		Debug.Log("Ads: interstitial shown");
	}

	public static bool VideoIsReady () {
		return true;
	}

	public static void VideoShow () {
		Debug.Log("Ads: video watched");
		if (onVideoSuccess != null) onVideoSuccess();
	}

	public static void MoreGames () {
		Debug.Log("Ads: more games requested");
	}
}
