/*
 * iPhone subscription model that stores the base64 receipt and the price values passed in by
 * Controller.Refresh. IsSubscribed returns false whatever the receipt holds. GetProductID returns
 * an empty string, which Controller uses for both the purchase and price queries on iPhone.
 * GetPrice returns currency, display price and micro amount.
 */
using Prime31;
using UnityEngine;

namespace Assets.OO.Scripts.Subscription.Models
{
    public class IOS : MonoBehaviour, IModel
    {
        [Header("Runtime Value.")]
        [SerializeField] private string receipt;

        [SerializeField] private string currency;

        [SerializeField] private string price;

        [SerializeField] private long priceAmountMicros;

        public (string, string, long) GetPrice()
        {
            return (currency, price, priceAmountMicros);
        }

        public string GetProductID()
        {
            return "";
        }

        public bool IsSubscribed()
        {
            return false;
        }

        public void SetCache(string _receipt)
        {
            receipt = _receipt;
        }

        public void SetPrice(string _currency, string _price, long _priceAmountMicros)
        {
            Debug.Log("SetPrice: " + _currency + " " + _price + " " + _priceAmountMicros);
            this.currency = _currency;
            this.price = _price;
            this.priceAmountMicros = _priceAmountMicros;
        }
    }

}
