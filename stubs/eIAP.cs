// Stand-in for the app store's in-app billing: it answers unpaid. Every purchase fails and a restore
// restores nothing; prices are "n/a".
using System;
using UnityEngine;

public static class eIAP {
	public static event Action<string> onStoreSuccess;
	public static event Action<string> onStoreFailed;
	public static event Action<string> onStoreRestore;
	public static bool ready;
	static string[] products = new string[0];

	public static void Initialize (string[] productIDs) {
		products = productIDs;
		ready = true;
	}

	public static string GetPrice (string productID) {
		return "n/a";
	}

	public static void Buy (string productID) {
		Debug.Log("Store: " + productID + " not bought (unpaid)");
		if (onStoreFailed != null) onStoreFailed(productID);
	}

	public static void Restore () {
		Debug.Log("Store: nothing to restore of " + products.Length + " products");
	}
}
