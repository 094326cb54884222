/*
 * Gives each ask type the same value as the matching PlayerDataType, so a cast between the two
 * keeps its meaning. Some names differ: Pet is Monster, Item is Prop, and AttributeUnit is
 * Attribute.
 */
namespace Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations
{
    /// <summary>
    /// UserAskGameData.ask_type: the same numbers as the client's PlayerDataType
    /// </summary>
    public enum AskDataType
    {
        Role = (int)PlayerDataType.Role,
        Pet = (int)PlayerDataType.Monster,
        Item = (int)PlayerDataType.Prop,
        MapStage = (int)PlayerDataType.Map,
        Friend = (int)PlayerDataType.Friend,
        Ranking = (int)PlayerDataType.Ranking,
        WorldRank = (int)PlayerDataType.WorldRank,
        AttributeUnit = (int)PlayerDataType.Attribute
    }
}
