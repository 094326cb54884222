/*
 * Provides an IIAPManager implementation as a Unity component, so purchase operations can be
 * reached through the interface from a scene object; every operation except Remove takes an Action
 * delegate whose parameter types differ by call.
 */
using System;
using UnityEngine;

namespace Assets.OO.Scripts.Network.InAppPurchase
{
    /// <summary>
    /// As a MonoBehaviour it is obtained through AddComponent or a scene object, not a constructor.
    /// </summary>
    public class UnityIAPManager : MonoBehaviour, IIAPManager
    {
        void Awake()
        {
        }

        public void Initialize(Action<bool> iCompleteCallBack)
        {
          
        }

        public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
        {
         
        }

        public void BuyProduct(string iProductId, Action<bool, string, string> iBuyProductCallBack)
        {
           
        }

        public void GetProductCurrency(string productId, Action<bool, string, string, long> iGetCurrencyCallBack)
        {
          
        }

        public void Remove()
        {
            
        }

        public void QuerySingleInventory(string _productID, Action<string, string, string> iQueryCallBack)
        {
           
        }
    }
}
