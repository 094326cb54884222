/*
 * Tells whether a single-player stage may be played. Process replies with status 1 when it is open
 * and -44 when it is not, echoing the stage id. Nothing is saved.
 */
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class CheckSingleStageReqHandler : Handler
    {
        private Packet.CheckSingleStageReq request;
        private Packet.CheckSingleStageRes response;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.CheckSingleStageReq>(_data);

            response = new Packet.CheckSingleStageRes();
        }

        /// <summary>
        /// Example: stage 1102007 opens only when map_stage holds 1102006 with a score of at least
        /// 5000, while 1102001 is always open.
        /// </summary>
        private void Process()
        {
            //世界的第一關, 或前一關已過關(分數 5000 以上)才開放
            var isOpen = request.stage_id % 1000 == 1
                || playerData.GetLastRemoteData().map_stage.Exists(_mapStage => _mapStage.map_id == request.stage_id - 1 && _mapStage.map_score >= 5000);

            response.status_code = isOpen ? 1 : -44;
            response.stage_id = request.stage_id;
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
