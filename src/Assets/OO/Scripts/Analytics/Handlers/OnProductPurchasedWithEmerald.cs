/*
 * Reports to TapDB a product bought with emeralds, sending the sid and price of its main product.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase.Analytics;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnProductPurchasedWithEmerald : EventHandlerBase
    {
        #region Runtime Ref.
        [Header("Runtime Ref.")]
        [SerializeField]
        DataCenter.ProductData productData;
        #endregion

        public override void Initial(params object[] _params)
        {
            // ElementAtOrDefault with as means a missing or wrongly typed argument leaves
            // productData null instead of throwing.
            productData = _params.ElementAtOrDefault(0) as DataCenter.ProductData;
        }

        protected override void LogEvent()
        {
            // Null data or a sid of 0 sends nothing.
            if (productData == null || productData.m_MainProduct.product_sid == 0)
            {
                return;
            }

            var price = productData.m_MainProduct.price;
            var sid = productData.m_MainProduct.product_sid;

            var dic = new Dictionary<string, object>();
            dic.Add("Product", sid);
            dic.Add("Price", price);
            TapDB.onEvent(TapDBEvent.ProductPurchaseWithEmerald.ToString(), dic);
        }
    }
}
