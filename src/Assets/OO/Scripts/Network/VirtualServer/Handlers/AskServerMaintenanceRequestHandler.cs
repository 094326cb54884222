/*
 * Reports maintenance from the response settings: status 0 when its maintenance flag is set and 1
 * otherwise, with nothing read from the request.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class AskServerMaintenanceRequestHandler : Handler
    {
        private void Response()
        {
            var maintenance = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().maintenance;
            virtualServer.SendPacket(new Packet.AskServerMaintenanceRespons() { status_code = maintenance ? 0 : 1 });
        }
    }
}
