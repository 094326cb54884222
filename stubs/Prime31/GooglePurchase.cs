// Stands in for Prime31's GooglePurchase: a Google Play purchase read from its dictionary.
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string orderId { get; private set; }
		public string productId { get; private set; }
		public string signature { get; private set; }
		public string originalJson { get; private set; }

		public GooglePurchase(Dictionary<string, object> dict)
		{
			orderId = GoogleSkuInfo.Read(dict, "orderId");
			productId = GoogleSkuInfo.Read(dict, "productId");
			signature = GoogleSkuInfo.Read(dict, "signature");
			originalJson = GoogleSkuInfo.Read(dict, "originalJson");
		}
	}
}
