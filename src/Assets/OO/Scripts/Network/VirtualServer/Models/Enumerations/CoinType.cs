namespace Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations
{
    /// <summary>
    /// Currency of a gacha pull (GashaponReq.coin_type = machine_currency * 2)
    /// </summary>
    public enum CoinType
    {
        /// <summary>
        /// These come to Gold 2, Emerald 4, Free 6 and Ad 8. ToCoinType(int) rejects any other
        /// number.
        /// </summary>
        Gold = (int)MachineCurrencyType.Gold * 2,
        Emerald = (int)MachineCurrencyType.Emerald * 2,
        Free = (int)MachineCurrencyType.Free * 2,
        Ad = (int)MachineCurrencyType.Ad * 2
    }
}
