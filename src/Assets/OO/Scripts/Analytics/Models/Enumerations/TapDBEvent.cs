/*
 * Analytics event kinds numbered from zero in order, so inserting or reordering a member shifts
 * the value of each member after it.
 */
namespace Assets.OO.Scripts.Analytics.Models.Enumerations
{
    public enum TapDBEvent
    {
        ClickStart,
        MainClick,
        ClickShop,
        LabelClick,
        ProductClick,
        ProductPurchase,
        ProductPurchaseWithEmerald,
        SpecialOfferPoped,
        Gacha,
        ClearStage,
        AD_Reward,
        AD_Interstitial,
    }
}
