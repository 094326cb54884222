/*
 * Replies with status 1, the server version from the response settings, the host name from
 * Dns.GetHostName and a fixed port of 8080.
 */
using System.Net;
using Assets.OO.Scripts.Network.VirtualServer.Services;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class AskServerPathRequestHandler : Handler
    {
        private void Response()
        {
            //遊戲伺服器就是這台機器
            virtualServer.SendPacket(new Packet.AskServerPathRespons()
            {
                status_code = 1,
                version_number = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().serverVersion,
                path_host = Dns.GetHostName(),
                path_port = 8080
            });
        }
    }
}
