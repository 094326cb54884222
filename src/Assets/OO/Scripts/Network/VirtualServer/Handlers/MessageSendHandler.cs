/*
 * Checks a batch of presents against present_limit. The whole batch is either accepted or refused,
 * and only an accepted batch raises present_amount. Response turns isSent from Process into status
 * 1 or 0.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// Sends gold to friends: one present a friend, refused past the player's present_limit.
    /// </summary>
    public class MessageSendHandler : Handler
    {
        private Packet.MessageSend request;

        private Packet.AttributeUnit remoteAttData;
        private bool isSent;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.MessageSend>(_data);

            remoteAttData = playerData.GetLastRemoteAttData();
        }

        private void Process()
        {
            // With present_amount 3 and present_limit 5, two messages pass (5 <= 5). Three
            // messages fail (6 > 5) and add nothing.
            isSent = remoteAttData.present_amount + request.message.Count <= remoteAttData.present_limit;

            if (isSent)
            {
                remoteAttData.present_amount += request.message.Count;
            }
        }

        /// <summary>
        /// A refused batch is saved too, with present_amount left as it was.
        /// </summary>
        private void SaveData()
        {
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            var response = new Packet.MessageSendRes();
            response.status_code = isSent ? 1 : 0;

            virtualServer.SendPacket(response);
        }
    }
}
