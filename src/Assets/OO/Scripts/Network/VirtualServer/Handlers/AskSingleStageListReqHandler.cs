/*
 * Lists the single-player stages from the response settings. Initial creates an empty reply.
 * Process fills stage_list with each stage's id and single_list with the stage entries themselves,
 * both in settings order. Response sends the reply. No request data is decoded.
 */
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class AskSingleStageListReqHandler : Handler
    {
        private Packet.ReplySingleStageList response;

        private void Initial(byte[] _data)
        {
            response = new Packet.ReplySingleStageList();
        }

        private void Process()
        {
            var singleStages = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().singleStages;

            //開放中的世界
            response.status_code = 1;
            response.stage_list.AddRange(singleStages.Select(_singleStage => _singleStage.stage_id));
            response.single_list.AddRange(singleStages);
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
