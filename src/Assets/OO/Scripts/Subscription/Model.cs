/*
 * Holds the product id constant that Models.Android returns, plus helpers for a purchase record.
 * IsSubscribed is false when no purchase is cached. Otherwise it only checks that the purchase's
 * original JSON has an autoRenewing key, without reading the key's value. SetCache reads its
 * argument as a list of purchases and logs it.
 */
using Prime31;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.OO.Scripts.Subscription
{
    public class Model : MonoBehaviour
    {
        public const string productID = "com.magic.arena_subscription";

        private GooglePurchase cache;
        private GoogleSkuInfo info;

        public void SetCache(object _cache)
        {
            List<GooglePurchase> purchaseData =
                    _cache as List<GooglePurchase>;

            Debug.Log(" " + (purchaseData == null));

            Debug.Log(" " + purchaseData.Count);

            Debug.Log(" " + purchaseData[0].originalJson);
        }

        public string GetPrice()
        {
            return info.price;
        }

        public bool IsSubscribed()
        {
            if (cache == null)
            {
                return false;
            }

            if (JsonExtensions
                .dictionaryFromJson(cache.originalJson)
                .ContainsKey("autoRenewing") == false)
            {
                return false;
            }

            return true;
        }
    }
}
