/*
 * Answers a bonus stage start. The reply carries status 1, bonus stage id 2, an empty stage info,
 * and the user's bonus stage opening info after it has been reset. SaveData then stores the remote
 * data.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class StartBonusStageHandler : Handler
    {
        private Packet.StartBonusStage request;
        private Packet.StartBonusStageRes response;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.StartBonusStage>(_data);

            response = new Packet.StartBonusStageRes();
        }

        private void Process()
        {
            response.status_code = 1;
            response.bonus_stage_id = 2;
            MonoSingleton<TableService>.Instance.GetBonusStageRewards();
            response.stage_info = new Packet.BonusStageInfo();
            //進入加成關卡即用掉這次開放, 重新累積勝場
            response.bonus_stage_opening_info = playerData.GetLastRemoteData().bonus_stage_opening_info;
            response.bonus_stage_opening_info.isOpenBonusStage = false;
            response.bonus_stage_opening_info.player_win_times = 0;
        }

        private void SaveData()
        {
            // Persists the remote data object that GetLastRemoteData returns, the same source the
            // opening info was read from.
            MonoSingleton<StorageService>.Instance.SaveRemoteData(playerData.GetLastRemoteData());
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
