/*
 * Runs the subscription purchase and the status refresh against the in-app purchase manager owned
 * by SocketNetManager, keeping the results in a platform-specific IModel. Awake picks the model
 * once, based on the platform. Subscribe buys the product and reports the result to analytics.
 * Refresh loads the receipt into the model, then the localized price, and only then calls back. In
 * the Windows editor, Subscribe writes a PlayerPrefs receipt string that Refresh later reads back
 * into the Editor model.
 */
using Prime31;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.OO.Scripts.Subscription
{
    public class Controller : MonoBehaviour
    {
        private const string editorReceiptKey = "EditorReceipt";

        [Header("Runtime Ref.")]
        [SerializeField] private IIAPManager iapManager;

        [SerializeField] private IModel model;

        private void Awake()
        {
            // Any platform other than Android, iPhone and the Windows or macOS editor throws here.
            if (Application.platform == RuntimePlatform.Android)
                model = gameObject.AddComponent<Models.Android>();
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                model = gameObject.AddComponent<Models.IOS>();
            else if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor)
                model = gameObject.AddComponent<Models.Editor>();
            else
                throw new System.NotImplementedException();
        }

        public void Initial()
        {
            iapManager = MonoSingleton<SocketNetManager>.Instance.m_IAPManager;
        }

        public IModel GetModel()
        {
            return model;
        }

        public void Subscribe(UnityAction _action)
        {
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The completion action runs whatever _isSuccess reports, so callers learn the
                // outcome only by checking status afterwards, as SubscriptionPanel does through
                // RefreshStatus.
                MonoSingleton<SocketNetManager>
                    .Instance
                    .m_IAPManager
                    .BuyProduct(
                model.GetProductID(),
                (bool _isSuccess, string _res, string _res2) =>
                {
                    Debug.Log(" Success: " + _isSuccess.ToString() + " " + _res + " " + _res2);

                    // The price argument scales the model's micro amount by 0.0001, so 4990000
                    // becomes 499. The amount and the currency come from the model's last SetPrice
                    // call.
                    MonoSingleton<Analytics.AnalyticsService>
                    .Instance
                    .SendEvent(
                        Analytics.Models.Enumerations.Event.OnProductPurchased,
                        _isSuccess,
                        _res2,
                        (int)(model.GetPrice().Item3 * 0.0001),
                        model.GetPrice().Item1,
                        1
                        );

                    _action?.Invoke();
                });
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Only the Windows editor takes this branch; on the macOS editor, Subscribe
                // reaches the NotImplementedException below. The fixed receipt string makes
                // Editor.IsSubscribed return true after the next Refresh.
                PlayerPrefs.SetString(editorReceiptKey, "DummyReceipt");
                _action?.Invoke();
            }
            else
                throw new System.NotImplementedException();
        }

        public void Refresh(UnityAction _action)
        {
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The callbacks are nested, so the action runs only after both the receipt query
                // and the price query have answered.
                MonoSingleton<SocketNetManager>
                    .Instance
                    .m_IAPManager
                    .QuerySingleInventory(
                    model.GetProductID(),
                    (string _errorMessage,
                    string _androidSignatureOrIosBase64EncodedTransactionReceipt,
                    string _androidOriginalJson) =>
                    {
                        Debug.Log("_errorMessage " + _errorMessage);
                        Debug.Log("_androidSignatureOrIosBase64EncodedTransactionReceipt " + _androidSignatureOrIosBase64EncodedTransactionReceipt);
                        Debug.Log("_androidOriginalJson " + _androidOriginalJson);

                        // The Android model keeps the original purchase JSON, which
                        // Android.IsSubscribed searches for the product id. The iOS model keeps
                        // the base64 receipt.
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            model.SetCache(_androidOriginalJson);
                        }
                        else if (Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            model.SetCache(_androidSignatureOrIosBase64EncodedTransactionReceipt);
                        }

                        MonoSingleton<SocketNetManager>
                            .Instance
                            .m_IAPManager
                            .GetProductCurrency(
                            model.GetProductID(),
                            (bool _isSuccess,
                            string _currency,
                            string _price,
                            long _format) =>
                            {
                                // On failure the previous price is kept, but the action still
                                // runs.
                                if (_isSuccess == true)
                                {
                                    model.SetPrice(_currency, _price, _format);
                                }

                                _action?.Invoke();
                            });
                    });
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                // With no saved receipt, the empty default leaves the Editor model unsubscribed.
                string data = PlayerPrefs.GetString(editorReceiptKey, string.Empty);
                model.SetCache(data);

                MonoSingleton<SocketNetManager>
                            .Instance
                            .m_IAPManager
                            .GetProductCurrency(
                            model.GetProductID(),
                            (bool _isSuccess,
                            string _currency,
                            string _price,
                            long _format) =>
                            {
                                model.SetPrice(_currency, _price, _format);
                            });
                
                // This is invoked after GetProductCurrency returns, not from inside its callback,
                // so it does not wait for that callback's SetPrice. The editor callback also sets
                // the price without checking _isSuccess.
                _action?.Invoke();
            }
            else
                throw new System.NotImplementedException();
        }
    }
}
