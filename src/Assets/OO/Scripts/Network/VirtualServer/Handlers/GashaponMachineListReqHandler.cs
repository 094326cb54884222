/*
 * Builds the gashapon machine list from the configured machines and drops the tutorial machine
 * once the player has finished the tutorial. Process reads the response and profile that Initial
 * sets, so Initial has to run first.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class GashaponMachineListReqHandler : Handler
    {
        //新手招募: 教學中唯一顯示的扭蛋機
        private const int tutorialMachineCode = 300001;

        private Packet.GashaponMachineListRes response;
        private Packet.UserData remoteData;

        private void Initial(byte[] _data)
        {
            response = new Packet.GashaponMachineListRes();
            remoteData = playerData.GetLastRemoteData();
        }

        private void Process()
        {
            response.status_code = 1;

            foreach (var _machine in MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().gashaponMachines)
            {
                // A player still in the tutorial sees machine 300001. The machine is skipped only
                // when tutorial_progress equals TutorialProgressComplete.
                if (_machine.machine_code == tutorialMachineCode && remoteData.tutorial_progress == (int)TutorialProgress.TutorialProgressComplete)
                {
                    continue;
                }

                response.gashapon_machine.Add(_machine.DeepClone());
            }
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
