/*
 * Declares store purchase operations; every one except Remove reports back through a callback
 * rather than a return value.
 */
using System;

public interface IIAPManager
{
    void Initialize(Action<bool> iCompleteCallBack);

    void GetAllProductList(string[] productIds, Action<bool> iCompleteCallBack);

    void BuyProduct(string iProductId, Action<bool, string, string> iBuyProductCallBack);

    void GetProductCurrency(string productId, Action<bool, string, string, long> iGetCurrencyCallBack);

    void Remove();

    void QuerySingleInventory(string _productID, Action<string, string, string> iQueryCallBack);
}
