// Stand-in for Prime31's Google Play billing plugin. There is no store here, so it answers unpaid:
// a purchase fails as billing unavailable (response 3), and so does an inventory query. Nothing here
// raises a success; the GoogleIABManager events are plain fields so that a test's own call can.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public static class GoogleIABManager
	{
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<string> consumePurchaseFailedEvent;
		public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	}

	public static class GoogleIAB
	{
		const string unavailable = "Billing is unavailable: there is no store here";

		public static void init (string publicKey)
		{
			Debug.Log ("GoogleIAB.init: billing set up, no store");
		}

		public static void purchaseProduct (string sku)
		{
			GoogleIABManager.purchaseFailedEvent?.Invoke (unavailable, 3);
		}

		public static void queryInventory (string[] skus)
		{
			GoogleIABManager.queryInventoryFailedEvent?.Invoke (unavailable);
		}
	}

	public static class Utils
	{
		public static void logObject (IEnumerable items)
		{
			foreach (object item in items)
				Debug.Log (item);
		}
	}
}
