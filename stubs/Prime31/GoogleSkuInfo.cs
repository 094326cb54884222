// Stands in for Prime31's GoogleSkuInfo: a Google Play product read from its dictionary
// (keys as in Google's SKU details: productId, price, price_currency_code, price_amount_micros).
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId { get; private set; }
		public string price { get; private set; }
		public string priceCurrencyCode { get; private set; }
		public long priceAmountMicros { get; private set; }

		public GoogleSkuInfo(Dictionary<string, object> dict)
		{
			productId = Read(dict, "productId");
			price = Read(dict, "price");
			priceCurrencyCode = Read(dict, "price_currency_code");
			priceAmountMicros = Convert.ToInt64(Read(dict, "price_amount_micros") ?? "0");
		}

		internal static string Read(Dictionary<string, object> dict, string key)
		{
			object value;
			return dict.TryGetValue(key, out value) ? Convert.ToString(value) : null;
		}
	}
}
