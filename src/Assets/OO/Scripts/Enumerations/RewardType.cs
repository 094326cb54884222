/*
 * Reward type codes with explicit values, so Emerald stays 16.
 */
namespace Assets.OO.Scripts.Enumerations
{
    /// <summary>
    /// UserReward.reward_type
    /// </summary>
    public enum RewardType
    {
        Item = 1,
        Gold = 2,
        Emerald = 16
    }
}
