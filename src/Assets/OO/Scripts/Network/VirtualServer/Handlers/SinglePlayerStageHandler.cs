/*
 * Accepts a single player stage request by echoing its stage_index back with status 1 and room id
 * 0. Process relies on Initial having decoded the request.
 */
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class SinglePlayerStageHandler : Handler
    {
        private Packet.SinglePlayerStage request;
        private Packet.SinglePlayerStageRes response;

        private void Initial(byte[] _data)
        {
            // The request is decoded into a field so Process can copy stage_index from it.
            request = ProtoUtility.Decode<Packet.SinglePlayerStage>(_data);

            response = new Packet.SinglePlayerStageRes();
        }

        private void Process()
        {
            //回應申請成功
            response.status_code = 1;
            //拿遊戲關卡的 id
            response.stage_index = request.stage_index;
            //不回傳房間id
            response.room_id = 0;
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
