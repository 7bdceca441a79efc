// Stand-in of the Prime31 Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo). Billing answers unpaid: the store is reachable but sells nothing and holds no
// purchase, so an inventory query returns empty lists and a purchase or consume fails. Every
// answer comes as a GoogleIABManager event on the next frame, as the plug-in's does.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string signature;
		public string originalJson;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string type;
		public string price;
		public long priceAmountMicros;
		public string priceCurrencyCode;

		public override string ToString()
		{
			return string.Format("<GoogleSkuInfo> productId: {0}, type: {1}, price: {2}, priceCurrencyCode: {3}", productId, type, price, priceCurrencyCode);
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		// billingNotSupportedEvent, queryInventoryFailedEvent, purchaseCompleteAwaitingVerificationEvent,
		// purchaseSucceededEvent and consumePurchaseSucceededEvent are never raised: nothing is paid.

		internal static void OnBillingSupported()
		{
			PluginStandInRunner.Post(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
		}

		internal static void OnQueryInventorySucceeded()
		{
			PluginStandInRunner.Post(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>()); });
		}

		internal static void OnPurchaseFailed(string iError, int iResponse)
		{
			PluginStandInRunner.Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(iError, iResponse); });
		}

		internal static void OnConsumePurchaseFailed(string iError)
		{
			PluginStandInRunner.Post(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(iError); });
		}
	}

	public static class GoogleIAB
	{
		// Google Play's response code for a purchase the user cancelled.
		const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

		public static void init(string iPublicKey) { GoogleIABManager.OnBillingSupported(); }
		public static void queryInventory(string[] iSkus) { GoogleIABManager.OnQueryInventorySucceeded(); }
		public static void purchaseProduct(string iSku) { GoogleIABManager.OnPurchaseFailed("User canceled", BILLING_RESPONSE_RESULT_USER_CANCELED); }
		public static void consumeProduct(string iSku) { GoogleIABManager.OnConsumePurchaseFailed("Item not owned: " + iSku); }
	}
}
