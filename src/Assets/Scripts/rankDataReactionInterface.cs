/// <summary>
/// 處理排行榜回應的介面.
/// </summary>
public interface rankDataReactionInterface
{
    void process(Packet.AskLeaderboardRankingRes _RespPak);
}
