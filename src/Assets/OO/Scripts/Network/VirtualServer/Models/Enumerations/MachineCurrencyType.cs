namespace Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations
{
    /// <summary>
    /// How a gacha machine is paid (GashaponMachine.machine_currency)
    /// </summary>
    public enum MachineCurrencyType
    {
        /// <summary>
        /// CoinType doubles these numbers, so a new value here needs a matching CoinType.
        /// </summary>
        Gold = 1,
        Emerald = 2,
        Free = 3,
        Ad = 4
    }
}
