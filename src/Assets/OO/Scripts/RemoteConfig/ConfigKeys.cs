/*
 * Lists the remote config entries the game reads: notice toggles, a new player's emeralds and
 * action points, ad settings, first-payment and gacha rarities, pop-up limits, AI scaling and
 * stage tuning. Renaming a member changes which entry is looked up, and reordering changes each
 * member's number.
 */
namespace Assets.OO.Scripts.RemoteConfig
{
    /// <summary>
    /// Remote config 的鍵名 (以列舉名稱當作 key).
    /// </summary>
    public enum ConfigKeys
    {
        EnableLimitedPresentNotice,
        EnableFirstPaymentNotice,
        PlayerInitialEmerald,
        GoToBattleAdvertisementFeatured,
        GoToEditTeamAdvertisementFeatured,
        GoToGashaAdvertisementFeatured,
        GoToShopAdvertisementFeatured,
        GainItemInbattleMaxtimes,
        FirstPaymentRewardRarity,
        FirstGashaBaseRarity,
        StageRemotePassBonusSettings,
        FirstPaymentPopLimitTimes,
        SpecialOfferPopLimitTimes,
        AICheatRateScaling,
        AIForgetMultipleScaling,
        AIOrbAmountScaling,
        BonusStageInterval,
        BattleStageSpeed,
        PlayerAPBaseCount,
        AdvertisementSetting,
    }
}
