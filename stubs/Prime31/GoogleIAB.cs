// Stands in for Prime31's Google Play in-app billing plugin (GoogleIAB). The answers come from GoogleIABManager.
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIAB
	{
		/// <summary>
		/// For tests only; no setting, start or class of the game calls it. With a list of SKUs the stand-in acts as
		/// a store that sells them: init raises billingSupportedEvent, a query raises queryInventorySucceededEvent with
		/// no owned purchases and the asked SKUs it sells, and buying one of them raises purchaseSucceededEvent.
		/// Null puts billing back to never available.
		/// </summary>
		public static void OpenStoreForTests(List<GoogleSkuInfo> skus)
		{
			GoogleIABManager.s_TestSkus = skus;
		}

		public static void init(string publicKey)
		{
			GoogleIABManager.Init();
		}

		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.QueryInventory(skus);
		}

		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.PurchaseProduct(sku);
		}

		public static void consumeProduct(string sku)
		{
			GoogleIABManager.ConsumeProduct(sku);
		}
	}
}
