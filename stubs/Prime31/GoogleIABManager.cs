// Stands in for Prime31's GoogleIABManager: the billing events the game listens to.
// No Google Play store is here, so billing is never available: init raises billingNotSupportedEvent,
// a query raises queryInventoryFailedEvent, a purchase raises purchaseFailedEvent and a consume raises
// consumePurchaseFailedEvent. Only a test's own call to GoogleIAB.OpenStoreForTests changes that.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Prime31
{
	public static class GoogleIABManager
	{
		private const string k_NotAvailable = "Billing is not available on this device";
		private const int k_BillingUnavailable = 3;

		internal static List<GoogleSkuInfo> s_TestSkus;

		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void Init()
		{
			if (s_TestSkus == null)
				billingNotSupportedEvent?.Invoke(k_NotAvailable);
			else
				billingSupportedEvent?.Invoke();
		}

		internal static void QueryInventory(string[] skus)
		{
			var found = s_TestSkus?.Where(_sku => skus.Contains(_sku.productId)).ToList();
			if (found == null || found.Count == 0)
				queryInventoryFailedEvent?.Invoke(k_NotAvailable);
			else
				queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), found);
		}

		internal static void PurchaseProduct(string sku)
		{
			if (s_TestSkus == null || !s_TestSkus.Any(_sku => _sku.productId == sku))
			{
				purchaseFailedEvent?.Invoke(k_NotAvailable, k_BillingUnavailable);
				return;
			}
			var order = new Dictionary<string, object> { { "orderId", "TEST." + sku }, { "productId", sku } };
			purchaseSucceededEvent?.Invoke(new GooglePurchase(new Dictionary<string, object>(order)
			{
				{ "originalJson", JsonSerializer.Serialize(order) },
				{ "signature", string.Empty }
			}));
		}

		internal static void ConsumeProduct(string sku)
		{
			consumePurchaseFailedEvent?.Invoke(k_NotAvailable);
		}
	}
}
