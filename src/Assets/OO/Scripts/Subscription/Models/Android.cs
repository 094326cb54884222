/*
 * Android subscription model. Controller.Refresh stores the store's original purchase JSON here as
 * the receipt, and SetPrice stores the localized currency, display price and micro amount.
 * IsSubscribed is true only when the receipt is non-empty and contains the shared product id as a
 * substring. GetPrice returns the three price values in that order.
 */
using UnityEngine;

namespace Assets.OO.Scripts.Subscription.Models
{
    public class Android : MonoBehaviour, IModel
    {
        [Header("Runtime Ref.")]
        [SerializeField] private string receipt;

        [SerializeField] private string currency;

        [SerializeField] private string price;

        [SerializeField] private long priceAmountMicros;

        public string GetProductID()
        {
            return Subscription.Model.productID;
        }

        public (string, string,long) GetPrice()
        {
            return (currency, price, priceAmountMicros);
        }

        public bool IsSubscribed()
        {
            if (string.IsNullOrEmpty(receipt) == true)
            {
                return false;
            }

            if (receipt.Contains(GetProductID()) == false)
            {
                return false;
            }

            return true;
        }

        public void SetCache(string _receipt)
        {
            receipt = _receipt;
        }

        public void SetPrice(
            string _currency, 
            string _price, 
            long _priceAmountMicros)
        {
            Debug.Log("SetPrice: " + _currency + " " + _price + " " + _priceAmountMicros);
            this.currency = _currency;
            this.price = _price;
            this.priceAmountMicros = _priceAmountMicros;
        }
    }
}
