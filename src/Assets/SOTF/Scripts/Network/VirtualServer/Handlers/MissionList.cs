namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class MissionListHandler : Handler
    {
        private void Response()
        {
            var response = new Packet.MissionListRes();
            response.status_code = 1;

            virtualServer.SendPacket(response);
        }
    }
}
