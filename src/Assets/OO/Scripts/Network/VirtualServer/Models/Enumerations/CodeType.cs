namespace Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations
{
    /// <summary>
    /// Kind of a game code (code / 100000), as IDConverter reads it
    /// </summary>
    public enum CodeType
    {
        /// <summary>
        /// A code's kind is code / 100000. For example, 600000 is Gold and 402005 is a Prop.
        /// </summary>
        Role = 1,
        Pet = 2,
        Dice = 3,
        Prop = 4,
        Orb = 5,
        Gold = 6,
        Emerald = 7,
        Crop = 8,
        Stage = 11,
        Action = 13,
        Product = 14,
        Box = 16
    }
}
