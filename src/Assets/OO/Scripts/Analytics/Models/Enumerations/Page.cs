/*
 * Page names for analytics events, numbered from zero in declaration order.
 */
namespace Assets.OO.Scripts.Analytics.Models.Enumerations
{
    public enum Page
    {
        Story,
        Team,
        Gacha,
        Shop,
        AddEmerald,
        Subscription,
    }
}
