// Stand-in for the app-store bridge IAPIntegration: there is no store, nothing is ever bought; only a test's own call raises a purchase.
using System;
using UnityEngine;

public static class IAPIntegration
{
	public static event Action<bool, string> ProductPurchaseStateChange;

	public static void AppStoreInit()
	{
		Debug.Log("IAP stand-in: no app store; nothing can be bought.");
	}

	// The store's purchase callback: the stand-in store never sold anything, so it confirms nothing.
	public static void ProductPurchased(string productId)
	{
		Debug.Log("IAP stand-in: purchase callback for " + productId + " ignored; no store sold it.");
	}

	public static void ProductFailedPurchase(string productId)
	{
		RaiseStateChange(false, productId);
	}

	public static void IAPIsSupported(string isSupported)
	{
		Debug.Log("IAP stand-in: store reports supported = " + isSupported + "; no store is attached.");
	}

	// Stand-in only: a test's own call that raises the purchase-state event as a store would.
	public static void StandInRaisePurchaseStateChange(bool purchased, string productId)
	{
		RaiseStateChange(purchased, productId);
	}

	// Stand-in only: drops every subscriber, for the next test.
	public static void StandInReset()
	{
		ProductPurchaseStateChange = null;
	}

	static void RaiseStateChange(bool purchased, string productId)
	{
		Action<bool, string> handler = ProductPurchaseStateChange;
		if (handler != null)
		{
			handler(purchased, productId);
		}
	}
}
