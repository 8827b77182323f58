// Stand-in for the OpenIAB billing plug-in (namespace OnePF). There is no store here: every
// purchase is answered unpaid. Only a test's own call to purchaseSucceeded makes one succeed.
using System;

namespace OnePF
{
	public class Inventory { }

	public class Purchase
	{
		public string Sku { get; set; }
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void purchaseFailed(int code, string error) => purchaseFailedEvent?.Invoke(code, error);

		/// <summary>The store's answer to a paid purchase; nothing but a test calls it.</summary>
		public static void purchaseSucceeded(Purchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
	}

	public static class OpenIAB
	{
		public static void purchaseProduct(string sku, string developerPayload)
		{
			UnityEngine.Debug.Log("Billing: purchase of " + sku + " not paid");
			OpenIABEventManager.purchaseFailed(-1005, "purchase of " + sku + " not paid");
		}
	}
}
