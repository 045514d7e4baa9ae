// Stand-in for the Google Play billing (GoogleIABManager) and Swarm store plug-ins (not served): no purchase is paid.
using System;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleIABManager
{
	public static GoogleIABManager instance = new GoogleIABManager();

	public void Initialize(string publicKey, Action onSuccess, Action<string> onFailed)
	{
		Debug.Log("GoogleIABManager.Initialize: no billing service here");
	}

	public void PurchaseProduct(string productId, Action<GooglePurchase> onBought, Action<string> onFailed)
	{
		Debug.Log("GoogleIABManager.PurchaseProduct " + productId + ": unpaid");
		onFailed("unpaid: no billing service here");
	}
}

public static class SwarmStore
{
	public static void purchaseItemListing(int itemListingID, Action<int> onPurchased)
	{
		Debug.Log("SwarmStore.purchaseItemListing " + itemListingID + ": no store here, no answer");
	}
}
