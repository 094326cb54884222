/// <summary>
/// product.status
/// </summary>
public enum ShopStatus
{
    ReadyToSell = 1
}
