/*
 * Drives Google Play billing through the Prime31 GoogleIAB plugin, which reports results through
 * static GoogleIABManager events. Each operation therefore stores its caller's callback in a
 * field, subscribes handlers, starts the call and finishes inside a handler. Initialize must run
 * first. A product list must then come from GetAllProductList or QuerySingleInventory, because
 * BuyProduct and GetProductCurrency refuse to work without one. A purchase first re-queries
 * inventory and consumes every owned non-subscription item, one at a time on TeldatiaThread, and
 * only then asks the store to buy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using System.Diagnostics;
using System.Linq;

public class IapAndroidManager
{
#region InitialProperties&Variables

    /// 物件
    private List<GoogleSkuInfo> products_Android = null;        //Android的產品清單
    private List<GooglePurchase> purchase_Android = null;         //Android的已購買清單
    /// <summary>
    /// Null until billing support is known, then true or false; QueryReaction also forces it to
    /// true.
    /// </summary>
    private bool? canMakePayment;
    private Action<bool> m_productListCompleteCallBack;         //Android的複合數值回呼函式
    private Action<bool, string, string, long> m_GetCurrencyCallBack;          //Android的複合數值回呼函式
    private Action<bool, string, string> m_buyProductCallBack;  //Android的複合數值回呼函式
#endregion

    //===================== [EnterStore][Purchase] Process=============================
    public IEnumerator Initialize(Action<bool> iCompleteCallBack)
    {
        UnityEngine.Debug.Log("IAPANDROIDInitialize");
        // Creates the runner whose queue ConsumeAll uses later; calling TeldatiaThread.Start
        // before this finds no queue.
        TeldatiaThread.InitTeldatiaThread();
        string bundleId = Application.identifier;
        // The license key comes from the OZGameSetting asset under Resources/Tables; if that asset
        // is missing, the cast yields null and this line throws.
        string googleRSAKey = ((OZGameSetting)Resources.Load("Tables/OZGameSetting")).googleRSAKey;
        UnityEngine.Debug.Log("IAPANDROIDInitialize: " + googleRSAKey);
        // Handlers are attached before init, so a support event raised by init is caught.
        RegistSupportEvent();
        GoogleIAB.init(googleRSAKey);
        Stopwatch _st = new Stopwatch();
        _st.Start();
        // Polls once per frame, and a later call made after the flag is set skips the wait. If no
        // event arrives within 10000 ms, the handlers are detached and false is reported.
        while (canMakePayment == null)
        {
            if (_st.ElapsedMilliseconds > 10000)
            {
                RemoveInitEvent();
                canMakePayment = false;
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        iCompleteCallBack(canMakePayment.Value);
    }
    
    private void billingSupportedEvent_ForInitProductList()
    {
        // Each support handler detaches both handlers, so only the first result counts.
        RemoveInitEvent();
        canMakePayment = true;
    }
    private void billingNotSupportedEvent_ForInitProductList(string error)
    {
        RemoveInitEvent();
        canMakePayment = false;
    }

    public void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack)
    {
        // Kept in a field because the query handler calls it later; a second call made before that
        // result arrives replaces it.
        m_productListCompleteCallBack = iCompleteCallBack;
        RegistQueryEvent_EnterStore();

        GoogleIAB.queryInventory(productIds);
    }

    public void GetProductCurrency(string productId, Action<bool, string, string, long> iGetCurrencyCallBack)
    {
        m_GetCurrencyCallBack = iGetCurrencyCallBack;
        try
        {
            // Requires both a loaded list and confirmed billing; otherwise the caller gets false
            // and Remove detaches all handlers.
            if (products_Android == null || canMakePayment != true)
            {
                iGetCurrencyCallBack(false, "Android products list is null", "", default(long));
                Remove();
                return;
            }
            // Passes the currency code, the formatted price and the price in micros. If no SKU has
            // this productId, the callback is never called.
            for (int i = 0; i < products_Android.Count; i++)
            {
                if (products_Android[i].productId.Equals(productId))
                {
                    m_GetCurrencyCallBack(true, products_Android[i].priceCurrencyCode, products_Android[i].price, products_Android[i].priceAmountMicros);
                    break;
                }
            }

        }
        catch (Exception e)
        {
            iGetCurrencyCallBack(false, e.ToString(), "", default(long));
        }
    }

    private void queryInventorySucceededEvent_ForInitProductList(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // Because every query handler hangs on the same static events, any inventory result
        // reaches every handler subscribed at that moment.
        purchases.ForEach(x => { UnityEngine.Debug.Log(x.ToString()); });

        RemoveQueryEvent_EnterStore();

        // Stored before the checks, so even an empty SKU list replaces any earlier list.
        products_Android = skus;

        if (purchases != null && skus != null)
        { 
            // Reports true only when both lists exist and at least one SKU came back.
            if (skus.Count == 0)
            {
                m_productListCompleteCallBack(false);
                return;
            }
            m_productListCompleteCallBack(true);
            return;
        }
        m_productListCompleteCallBack(false);
    }

    private void queryInventoryFailedEvent_ForInitProductList(string error)
    {
        RemoveQueryEvent_EnterStore();
        m_productListCompleteCallBack(false);
    }

    //===================== [Buy] Process=============================
    public void BuyProduct(string iProductId, Action<bool, string, string> iBuyProductCallBack)
    {
        m_buyProductCallBack = iBuyProductCallBack;
        try
        {
            if (products_Android == null || canMakePayment != true)
            {
                iBuyProductCallBack(false, "Android products list is null", "-1");
                Remove();
                return;
            }
            
            BuyProductProcess(iProductId);
        }
        catch (Exception e)
        {
            iBuyProductCallBack(false, e.ToString(), "-1");
        }
    }

    string m_currentPurchaseId = "";
    List<GooglePurchase> m_waittingForConsumeList = new List<GooglePurchase>();

    private void BuyProductProcess(string id)
    {
        // Holds the item to buy until every owned item has been consumed.
        m_currentPurchaseId = id;
        // Queries every known product so that the result's purchases list shows what is owned and
        // must be consumed first.
        QueryAllProductList_ForComsume(products_Android.Select(x => x.productId).ToArray());
    }

    private void QueryAllProductList_ForComsume(string[] productIds)
    {
        RegistPurchaseProcessEvent();
        GoogleIAB.queryInventory(productIds);
    }

    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if(skus != null && purchases != null)
        {
            if (skus.Count == 0)
            {
                m_buyProductCallBack(false, "On queryInventory , 後台skus list is empty", "-1");
                return;
            }

            ConsumeAll(purchases);
        }
        else
            m_buyProductCallBack(false, "On queryInventory ,  skus or purchased list is NULL", "-1");
    }

    private void queryInventoryFailedEvent(string error)
    {
        m_buyProductCallBack(false, string.Concat("On queryInventory ,queryInventoryFailedEvent: ", error), "-1");
    }

    private void ConsumeAll(List<GooglePurchase> purchases)
    {
        
        // Items whose productId contains "subs" are left out, so subscriptions are never consumed
        // here.
        purchases?.RemoveAll(_googlePurchase => _googlePurchase.productId.Contains("subs"));

        // Reset for each purchase; consumePurchaseFailedEvent sets it to block the buy.
        m_isConsumeError = false;

		// With nothing owned, the buy starts at once without the coroutine.
		if (purchases.Count == 0)
        {
            m_waittingForConsumeList = new List<GooglePurchase>();
			GoogleIAB.purchaseProduct(m_currentPurchaseId);     //需等到都消耗成功了，才執行購買
            return;
        }

        m_waittingForConsumeList = purchases;   //設定清單
        // The list is handed over by reference, and the coroutine removes an item from it each
        // time a consumption succeeds.
        TeldatiaThread.Start(EnumeratorConsumeAll());
    }

    private IEnumerator EnumeratorConsumeAll()
    {
        int currentConsumeIndex = 0;
        while (m_waittingForConsumeList.Count != 0)
        {
            // Consumes from the end: with three items, indexes 2, 1 and 0 in turn.
            currentConsumeIndex = m_waittingForConsumeList.Count - 1;           //照順序消耗
            TeldatiaThread.Start(ConsumeLast());                                    
            // Waits until ConsumeLast shrinks the list by one. A failure replaces the list with an
            // empty one, which ends both loops.
            while (currentConsumeIndex == m_waittingForConsumeList.Count -1)    //等待此筆已消耗
            {
                yield return new WaitForEndOfFrame();
                if (m_waittingForConsumeList.Count == 0)                        //從端更新檢查清單
                    break;
            }
        }
        yield return new WaitForEndOfFrame();

		// After a failed consumption no purchase starts; the caller has already received false
		// from consumePurchaseFailedEvent.
		if (!m_isConsumeError)                  
		    GoogleIAB.purchaseProduct(m_currentPurchaseId);   //需等到都消耗成功了，才執行購買
    }

    private bool IsWaittingConsume;
    /// <summary>
    /// One shared flag, cleared by either consume event, so only one consumption can be pending at
    /// a time.
    /// </summary>
    private IEnumerator ConsumeLast()
    {
        IsWaittingConsume = true;   //開啟等待

        GoogleIAB.consumeProduct(m_waittingForConsumeList[m_waittingForConsumeList.Count - 1].productId);

        while (IsWaittingConsume)   //等待消耗
        {
            yield return new WaitForEndOfFrame();
        }
        if(m_waittingForConsumeList.Count != 0)
            m_waittingForConsumeList.RemoveAt(m_waittingForConsumeList.Count - 1);  //消耗成功，移除
        yield return new WaitForEndOfFrame();
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        IsWaittingConsume = false;  //收到成功，關閉等待
    }
    private bool m_isConsumeError = false;
    private void consumePurchaseFailedEvent(string error)
    {
        IsWaittingConsume = false;  //收到失敗，關閉等待
        m_isConsumeError = true;
        // Emptying the list is what stops EnumeratorConsumeAll and makes ConsumeLast skip its
        // removal.
        m_waittingForConsumeList = new List<GooglePurchase>();
        m_buyProductCallBack(false, string.Concat("On consumePurchaseFailedEvent: ", error), "-1");
    }

    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        // Detaches every purchase-process handler, including the query and consume handlers,
        // before reporting.
        RemovePurchaseProcessEvent();

        // On success the caller receives the signature and the original JSON; failure paths always
        // send "-1" as the third value.
        m_buyProductCallBack(true, purchase.signature, purchase.originalJson);
    }

    private void purchaseFailedEvent(string error, int response)
    {
        RemovePurchaseProcessEvent();

        m_buyProductCallBack(false, error + ",code：" + response, "-1");
    }

    /// <summary>
    /// Subscribed and removed along with the purchase handlers, but its body is empty, so this
    /// event has no effect.
    /// </summary>
    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    { }

    public void QuerySingleInventory(string _productId, Action<string, string, string> _queryReaction)
    {
        queryReaction = _queryReaction;

        // Removing before adding keeps at most one subscription of each overload. Overlapping
        // calls share it, and the last call's callback is the one invoked.
        GoogleIABManager.queryInventorySucceededEvent -= QueryReaction;
        GoogleIABManager.queryInventoryFailedEvent -= QueryReaction;

        GoogleIABManager.queryInventorySucceededEvent += QueryReaction;
        GoogleIABManager.queryInventoryFailedEvent += QueryReaction;

        string[] _productIDs = new string[] { _productId }; 
        GoogleIAB.queryInventory(_productIDs);
    }

    private Action<string, string, string> queryReaction;

    private void QueryReaction(List<GooglePurchase> _pruchases, List<GoogleSkuInfo> _skuInfos)
    {
        if(products_Android == null)
        {
            products_Android = new List<GoogleSkuInfo>();
        }

        // Merges by productId: incoming SKUs replace or add entries and the others remain. The
        // existing entries need unique productIds, because ToDictionary throws on a duplicate.
        Dictionary<string, GoogleSkuInfo> dic = products_Android.ToDictionary(_sku => _sku.productId);

        _skuInfos.ForEach(_sku =>
        {
            dic[_sku.productId] = _sku;
        });

        products_Android = dic.Values.ToList();

        // Marks billing usable without Initialize's wait, so BuyProduct and GetProductCurrency
        // pass their checks after this query.
        canMakePayment = true;

        GoogleIABManager.queryInventorySucceededEvent -= QueryReaction;
        GoogleIABManager.queryInventoryFailedEvent -= QueryReaction;

        // A null first argument means success. The signature and JSON come from the first owned
        // purchase, or are null when nothing is owned.
        queryReaction?.Invoke(null, _pruchases.ElementAtOrDefault(0)?.signature, _pruchases.ElementAtOrDefault(0)?.originalJson);
    }

    private void QueryReaction(string _failMessage)
    {
        GoogleIABManager.queryInventorySucceededEvent -= QueryReaction;
        GoogleIABManager.queryInventoryFailedEvent -= QueryReaction;

        // On failure the message is passed with two nulls.
        queryReaction?.Invoke(_failMessage, null, null);
    }

#region RegistEvent
    public void Remove()
    {
        // Removing a handler that isn't subscribed does nothing, so this may be called in any
        // state; the QueryReaction subscriptions are not touched here.
        RemoveInitEvent();
        RemovePurchaseProcessEvent();
        RemoveQueryEvent_EnterStore();
    }

    private void RegistSupportEvent()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent_ForInitProductList;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent_ForInitProductList;
    }

    private void RemoveInitEvent()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent_ForInitProductList;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent_ForInitProductList;
    }

    private void RegistQueryEvent_EnterStore()
    {
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent_ForInitProductList;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent_ForInitProductList;
    }

    private void RemoveQueryEvent_EnterStore()
    {
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent_ForInitProductList;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent_ForInitProductList;
    }

    private void RegistPurchaseProcessEvent()
    {
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    private void RemovePurchaseProcessEvent()
    {
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
#endregion
}
