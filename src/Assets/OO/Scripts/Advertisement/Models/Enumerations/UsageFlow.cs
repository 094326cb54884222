namespace Assets.OO.Scripts.Advertisement.Models.Enumerations
{
    // 0-3: rewarded ads; from 4: interstitial ads shown on a page change (see OnADPlayed).
    public enum UsageFlow
    {
        GainItemInBattle = 0,
        Gasha = 1,

        ChangePageEditTeam = 4,
        ChangePageBattle = 5,
        ChangePageShop = 6,
        ChangePageGasha = 7,
    }
}
