/*
 * Stores the SNS access id and token from the request in the cached attribute data and saves it.
 * It then echoes the token back as user_token with status 1. The request values are stored exactly
 * as received.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// Binds the player's account to the SNS (Facebook) account named.
    /// </summary>
    public class UserAccessBindHandler : Handler
    {
        private Packet.UserAccessBind request;

        private Packet.AttributeUnit remoteAttData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.UserAccessBind>(_data);

            remoteAttData = playerData.GetLastRemoteAttData();
        }

        private void Process()
        {
            // A second bind overwrites the earlier id and token.
            remoteAttData.bind_access_id = request.sns_access_id;
            remoteAttData.bind_access_token = request.sns_access_token;
        }

        private void SaveData()
        {
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            var response = new Packet.UserAccessBindRes();
            response.status_code = 1;
            response.user_token = request.sns_access_token;

            virtualServer.SendPacket(response);
        }
    }
}
