namespace Assets.OO.Scripts.Analytics.Models.Enumerations
{
    // An event's name is the class name of its handler in Assets.OO.Scripts.Analytics.Handlers;
    // AnalyticsService drops an event that has no handler.
    public enum Event
    {
        LoginSuccess,
        OnStartClicked,
        OnGoToPageClicked,
        OnGoToShopClicked,
        OnShopLabelClicked,
        OnProductClicked,
        OnProductPurchased,
        OnProductPurchasedWithEmerald,
        OnSpecialOfferPoped,
        OnGachaConfirmed,
        OnStageCleared,
        OnADPlayed,
        Tutorial,
        TutorialComplete,
        RegisterIDComplete,
        NextDayLogin,
        LevelUp,
        UseRole,
        SelectShopHot,
        SelectShopGold,
        SelectShopPet,
        SelectShopDice,
        SelectShopItem,
        SelectShopOrb,
        SelectPlayerTask,
        SelectPlayerItemBag,
        SelectPlayerRecoed,
        SelectPost,
        SelectFAQ,
        SelectFriend,
        SelectVersusStage,
        FBBindingSuccess,
        BuyJuniorPackage,
        PurchasedEmerald,
    }
}
