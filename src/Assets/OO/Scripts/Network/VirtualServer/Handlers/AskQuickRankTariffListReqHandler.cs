/*
 * Replies with status 1 and the whole quick-rank tariff list from the response settings. This is
 * the same list that other handlers index by battle_rank minus one.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class AskQuickRankTariffListReqHandler : Handler
    {
        private void Response()
        {
            var response = new Packet.ReplyQuickRankTariffList();
            response.status_code = 1;
            response.tariff_list.AddRange(MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().quickRankTariffs);

            virtualServer.SendPacket(response);
        }
    }
}
