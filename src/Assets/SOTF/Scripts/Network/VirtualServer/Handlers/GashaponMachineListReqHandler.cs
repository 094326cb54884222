using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class GashaponMachineListReqHandler : Handler
    {
        private Packet.GashaponMachineListRes response;

        private void Initial(byte[] _data)
        {
            response = new Packet.GashaponMachineListRes();
        }

        private void Process()
        {
            response.status_code = 1;

            foreach (var _machine in MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().gashaponMachines)
            {
                response.gashapon_machine.Add(_machine.DeepClone());
            }
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
