// Stand-in for the device's share sheet: capturing an image is only logged.
using UnityEngine;

public static class eShare {
	public static void CaptureImage () {
		Debug.Log("Share: image captured");
	}
}
