/*
 * Answers an append-friends request with status 1 alone, reading nothing from the request and
 * saving nothing.
 */
namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class AppendFriendsHandler : Handler
    {
        private void Response()
        {
            var response = new Packet.AppendFriendsRes();
            response.status_code = 1;

            virtualServer.SendPacket(response);
        }
    }
}
