/*
 * Answers a friend list request with a freshly built FriendListRes, setting none of its fields.
 */
namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class FriendListHandler : Handler
    {
        private void Response()
        {
            virtualServer.SendPacket(new Packet.FriendListRes());
        }
    }
}
