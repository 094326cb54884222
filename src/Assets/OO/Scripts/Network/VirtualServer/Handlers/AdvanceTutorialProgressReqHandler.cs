/*
 * Moves the player's stored tutorial progress forward. Initial decodes the request and takes the
 * last remote user data. Process sets the progress one past the phase sent. SaveData writes it to
 * playerData and to storage. Response returns it with status 1. Initial must run first, since the
 * other three read the fields it fills.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// 教學進度: 客戶端送出剛完成的階段, 伺服器記下下一個階段並回傳
    /// </summary>
    public class AdvanceTutorialProgressReqHandler : Handler
    {
        private Packet.AdvanceTutorialProgressReq request;

        private Packet.UserData remoteData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.AdvanceTutorialProgressReq>(_data);

            remoteData = playerData.GetLastRemoteData();
        }

        private void Process()
        {
            // Example: phase 3 gives progress 4, while a phase of TutorialProgressComplete minus
            // one or higher gives the complete value itself.
            remoteData.tutorial_progress = Mathf.Min(request.tutorial_phase + 1, (int)TutorialProgress.TutorialProgressComplete);
        }

        private void SaveData()
        {
            playerData.SetLastRemoteData(remoteData);

            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
        }

        private void Response()
        {
            virtualServer.SendPacket(new Packet.AdvanceTutorialProgressRes()
            {
                status_code = 1,
                new_tutorial_phase = remoteData.tutorial_progress
            });
        }
    }
}
