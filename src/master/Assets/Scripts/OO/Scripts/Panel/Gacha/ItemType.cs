/// <summary>
/// GashaponMachine.machine_currency: how a gacha machine is paid
/// </summary>
public enum ItemType
{
    Gold = 1,
    Emerald = 2,
    SubscriptionAd = 3,
    Ad = 4
}
