/*
 * MonoBehaviour front for in-app purchasing that forwards every call to one IapAndroidManager.
 * Initialize is the only call that depends on this component, because it runs the manager's
 * coroutine through StartCoroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class IAPManager : MonoBehaviour, IIAPManager
{
    /// <summary>
    /// Created along with the component, so every call shares this one instance and its cached
    /// product list.
    /// </summary>
    IapAndroidManager iapSdk = new IapAndroidManager();

    //===================== [EnterStore][Purchase] Process=============================
    public void Initialize(Action<bool> iCompleteCallBack)
    {
        // The caller's result arrives only when the manager stops waiting for billing support,
        // which happens at most about ten seconds later.
        StartCoroutine(iapSdk.Initialize(
            delegate (bool iResult)
            {
                iCompleteCallBack(iResult);
            }));
    }

    public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
    {
        iapSdk.GetAllProductList(productIds, iCompleteCallBack);
    }

    public void BuyProduct(string iProductId, Action<bool, string, string> iBuyProductCallBack)
    {
        iapSdk.BuyProduct(iProductId, iBuyProductCallBack);
    }

    public void GetProductCurrency(string productId, Action<bool, string, string, long> iGetCurrencyCallBack)
    {
        iapSdk.GetProductCurrency(productId, iGetCurrencyCallBack);
    }
    
    public void Remove()
    {
        iapSdk.Remove();
    }

    public void QuerySingleInventory(string _productID, Action<string, string, string> iQueryCallBack)
    {
        iapSdk.QuerySingleInventory(_productID, iQueryCallBack);
    }
}
