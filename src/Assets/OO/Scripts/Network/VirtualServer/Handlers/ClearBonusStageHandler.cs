/*
 * Pays out the rewards the client lists for a finished bonus stage. Each entry goes through
 * UserResourcesService.GiveReward against the last user and attribute data, and only the accepted
 * entries are echoed back. Both data sets are then saved, and the new attributes are returned. The
 * codes and amounts are taken from the request as sent.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// 加成關卡結束: 發放打開的蛋裡的獎勵
    /// </summary>
    public class ClearBonusStageHandler : Handler
    {
        private Packet.ClearBonusStage request;
        private Packet.ClearBonusStageRes response;

        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.ClearBonusStage>(_data);

            response = new Packet.ClearBonusStageRes();

            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
        }

        private void Process()
        {
            foreach (var _reward in request.rewards_list)
            {
                // An entry for which GiveReward returns false is left out of the reply's
                // rewards_list.
                if (MonoSingleton<UserResourcesService>.Instance.GiveReward(remoteData, remoteAttData, _reward.reward_code, _reward.reward_amount))
                {
                    response.rewards_list.Add(_reward);
                }
            }

            // Status is 1 even when no listed reward was accepted.
            response.status_code = 1;
            response.bonus_stage_id = request.bonus_stage_id;
        }

        private void SaveData()
        {
            playerData.SetLastRemoteData(remoteData);
            playerData.SetLastRemoteAttData(remoteAttData);

            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            response.new_attribute_data = remoteAttData;

            virtualServer.SendPacket(response);
        }
    }
}
