// Stand-in for the store's billing service: every purchase is answered unpaid.
using UnityEngine;

public static class PurchaseManager {
	public static bool BuyProduct(string id) {
		Debug.Log("Purchase of " + id + " was not paid");
		return false;
	}
}
