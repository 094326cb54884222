/*
 * Replies to a shopping mall version request with only status_code 1, reading no request data.
 */
namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class ShoppingMallVersionHandler : Handler
    {

        private void Response()
        {
            virtualServer.SendPacket(new Packet.ShoppingMallVersionRes() { status_code = 1 });
        }
    }
}
