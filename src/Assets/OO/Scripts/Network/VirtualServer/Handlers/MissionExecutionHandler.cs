/*
 * Pays out a finished mission. Initial looks for the requested id among the missions
 * MissionListHandler gives, keeping it only if its reach_times has reached mission_times. Process
 * gives the reward to the cached profile and adds the mission to the finished list. SaveData
 * stores all three. Response sends the result and, after a payout, the updated attribute data.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// Pays a finished mission's reward; the mission then leaves the list (a daily one until the next day).
    /// </summary>
    public class MissionExecutionHandler : Handler
    {
        private Packet.MissionExecution request;

        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;
        private Packet.MissionListRes finishedMissions;
        private Packet.mission mission;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.MissionExecution>(_data);

            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
            finishedMissions = MissionListHandler.LoadFinishedMissions();
            // An unknown id or an unfinished mission leaves mission null. Nothing is then paid,
            // and the response carries status 0 along with the requested id.
            mission = MissionListHandler.GetMissions(remoteData, finishedMissions)
                .Find(_mission => _mission.mission_id == request.mission_id && _mission.reach_times >= _mission.mission_times);
        }

        private void Process()
        {
            if (mission == null) return;

            var reward = mission.mission_reward;
            MonoSingleton<UserResourcesService>.Instance.GiveReward(remoteData, remoteAttData, reward.reward_code, reward.reward_amount);

            finishedMissions.mission.Add(mission);
        }

        /// <summary>
        /// On a failed claim this rewrites the loaded data unchanged.
        /// </summary>
        private void SaveData()
        {
            MonoSingleton<StorageService>.Instance.SaveServerData("FinishedMissions", finishedMissions);
            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            var response = new Packet.MissionExecutionRes();
            response.status_code = mission != null ? 1 : 0;
            response.mission_id = request.mission_id;

            virtualServer.SendPacket(response);

            // The attribute update goes out only after a payout, and always after the result
            // packet.
            if (mission != null)
            {
                virtualServer.SendPacket(new Packet.UpdateAttributeUnit { attribute_data = remoteAttData });
            }
        }
    }
}
