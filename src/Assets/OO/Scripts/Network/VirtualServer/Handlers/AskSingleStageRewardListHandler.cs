/*
 * Echoes the requested stage_id back with status 1. Initial decodes the request and creates the
 * reply, Process fills it and Response sends it, with nothing read or saved.
 */
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class AskSingleStageRewardListHandler : Handler
    {
        private Packet.AskSingleStageRewardList request;
        private Packet.ReplySingleStageRewardList response;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.AskSingleStageRewardList>(_data);

            response = new Packet.ReplySingleStageRewardList();
        }

        private void Process()
        {
            //關卡獎勵由關卡設定決定, 回傳關卡 id
            response.status_code = 1;
            response.stage_id = request.stage_id;
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
