/*
 * Reports a store purchase result to Firebase and TapDB. Initial takes, in order, a success flag,
 * the receipt JSON, the penny amount, the currency type and the virtual currency amount. It then
 * reads the order and product IDs from the JSON through Prime31's GooglePurchase. LogEvent sends
 * nothing unless both IDs were found. A success records the charge and a ProductPurchase event,
 * and a failure records a charge failure.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase.Analytics;
using Prime31;
using System.Collections.Generic;
using UnityEngine;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnProductPurchased : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private bool isSuccess;

        [SerializeField]
        private string resultJson;

        [Space(10)]
        [SerializeField]
        private int penny;

        [SerializeField]
        private string currencyType;

        [SerializeField]
        private int virtualCurrencyAmount;

        [SerializeField]
        private string orderID;

        [SerializeField]
        private string productID;
        #endregion

        public override void Initial(params object[] _params)
        {
            // Each of the five arguments is cast directly, so a missing one throws
            // IndexOutOfRangeException and a wrong type throws InvalidCastException.
            isSuccess = (bool)_params[0];
            resultJson = (string)_params[1];
            penny = (int)_params[2];
            currencyType = (string)_params[3];
            virtualCurrencyAmount = (int)_params[4];


            var dic = JsonExtensions.dictionaryFromJson(resultJson);
            // If the JSON does not parse, orderID and productID stay empty and LogEvent later
            // returns without logging.
            if (dic == null)
            {
                return;
            }
            ProcessDicFromJson(dic);
        }

        protected override void LogEvent()
        {
            // Both IDs come from the receipt JSON; without them neither success nor failure is
            // reported.
            if (string.IsNullOrEmpty(orderID) || string.IsNullOrEmpty(productID))
            {
                return;
            }

            if (isSuccess)
            {
                FirebaseAnalytics.LogEvent(string.Format("{0} {1} {2}", Event.OnProductPurchased, " OrderID ", orderID));
                // The last argument is the runtime platform name, such as Android.
                TapDB.onChargeOnlySuccess(orderID, productID, penny, currencyType, virtualCurrencyAmount, Application.platform.ToString());

                var dic = new Dictionary<string, object>();
                dic.Add("Product", productID);
                TapDB.onEvent(TapDBEvent.ProductPurchase.ToString(), dic);
            }
            else
            {
                TapDB.onChargeFail(orderID, string.Empty);
            }
        }

        private void ProcessDicFromJson(Dictionary<string, object> _dic)
        {
            // resultJson is parsed again here and wrapped in GooglePurchase to read orderId and
            // productId.
            var prime31Purchase = new GooglePurchase((Dictionary<string, object>)JsonExtensions.dictionaryFromJson(resultJson));
            orderID = prime31Purchase.orderId;
            productID = prime31Purchase.productId;
        }
    }
}
