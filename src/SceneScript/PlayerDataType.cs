/// <summary>
/// UserAskGameData.ask_type: which player data SocketNetManager.RequestData asks for
/// </summary>
public enum PlayerDataType
{
    Role = 1,
    Monster = 2,
    Prop = 3,
    Map = 4,
    Friend = 5,
    Ranking = 6,
    WorldRank = 7,
    Attribute = 8
}
