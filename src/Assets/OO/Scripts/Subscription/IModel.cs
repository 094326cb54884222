/*
 * Describes a subscription product: its ID, three-part price, subscribed state and a cached
 * receipt.
 */
namespace Assets.OO.Scripts.Subscription
{
    public interface IModel
    {
        string GetProductID();

        (string, string, long) GetPrice();

        bool IsSubscribed();

        void SetCache(string _receipt);

        void SetPrice(string _currency, string _price, long _priceAmountMicros);
    }
}
