/*
 * Opens a quick-battle room when the player's gold covers the ticket for their battle rank. The
 * player's account_sid is used as the room id. The response always carries the current attribute
 * data.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class QuickBattleHandler : Handler
    {
        private Packet.QuickBattleRes response;

        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;
        private Packet.TariffUnit tariff;

        private void Initial(byte[] _data)
        {
            response = new Packet.QuickBattleRes();

            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
            // battle_rank counts from 1, so rank 1 reads quickRankTariffs[0]. A rank of 0, or one
            // past the end of the list, throws.
            tariff = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().quickRankTariffs[remoteAttData.battle_rank - 1];
        }

        private void Process()
        {
            //金幣不足該階級的賭注
            if (remoteAttData.account_gold < tariff.tickets)
            {
                // Gold exactly equal to the ticket passes the check. The check itself never
                // changes account_gold.
                response.status_code = 0;
                return;
            }

            //開房等待配對
            response.status_code = 1;
            response.room_id = remoteData.account_sid;
        }

        private void Response()
        {
            response.attribute_data = remoteAttData;

            virtualServer.SendPacket(response);
        }
    }
}
