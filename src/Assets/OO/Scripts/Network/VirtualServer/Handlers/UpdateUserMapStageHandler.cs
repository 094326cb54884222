/*
 * Records map stage scores. For each stage in the request it finds the saved entry with the same
 * map_id, or appends a new one, and keeps the higher of the saved and sent score. SaveData updates
 * both PlayerData's cached profile and the stored one. The response is always status 1.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// 記錄關卡進度: 每關留最高分
    /// </summary>
    public class UpdateUserMapStageHandler : Handler
    {
        private Packet.UpdateUserMapStage request;

        private Packet.UserData remoteData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.UpdateUserMapStage>(_data);

            remoteData = playerData.GetLastRemoteData();
        }

        private void Process()
        {
            foreach (var _mapStage in request.map_stage)
            {
                // When a map_id appears twice in one request, the second lookup finds the entry
                // the first one appended, so the highest score of the batch is what remains.
                var mapStage = remoteData.map_stage.Find(_savedMapStage => _savedMapStage.map_id == _mapStage.map_id)
                    ?? remoteData.map_stage.Push(new Packet.MapStage { ComposeKey = "-", account_sid = remoteData.account_sid, map_id = _mapStage.map_id });

                // A saved 120 against a sent 90 keeps 120. A sent 150 raises it to 150.
                mapStage.map_score = Mathf.Max(mapStage.map_score, _mapStage.map_score);
            }
        }

        private void SaveData()
        {
            playerData.SetLastRemoteData(remoteData);

            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
        }

        private void Response()
        {
            virtualServer.SendPacket(new Packet.UpdateUserMapStageRes() { status_code = 1 });
        }
    }
}
