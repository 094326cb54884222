/*
 * Answers a quick battle that found no player with an AI team. Initial picks the tariff for the
 * player's battle_rank. Process takes that tariff's tickets from the player's gold through a
 * GoldModifier and fills the QuickBattleStart reply with a random team from the settings. SaveData
 * stores the changed attribute data. Response attaches that data and sends the reply. The user
 * data is only read here, for its standing_data.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Tables;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// 等不到玩家: 配一支 AI 隊伍 (QuickBattleStart status 2), 收下該階級的賭注
    /// </summary>
    public class AskQuickBattleTeamHandler : Handler
    {
        private Packet.AskQuickBattleTeam request;
        private Packet.QuickBattleStart response;

        private VirtualServerResponseSettings settings;
        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;
        private Packet.TariffUnit tariff;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.AskQuickBattleTeam>(_data);

            response = new Packet.QuickBattleStart();

            settings = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings();
            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
            // battle_rank counts from 1, so rank 1 uses the first tariff, and a rank of 0 or past
            // the list's end throws here.
            tariff = settings.quickRankTariffs[remoteAttData.battle_rank - 1];
        }

        private void Process()
        {
            var stakeModifier = new GoldModifier(remoteAttData);
            // The stake is a negative gold amount: a tariff of 100 tickets sets -100.
            stakeModifier.SetAmount(-tariff.tickets);
            MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(stakeModifier);

            response.status_code = 2;
            response.room_id = request.room_id;
            // The int form of Random.Range excludes its upper bound, so any team in the list can
            // be chosen.
            response.team_data = settings.quickBattleTeams[Random.Range(0, settings.quickBattleTeams.Count)];
            response.player_name = "Guest";
            response.sns_id = "-";
            response.country = remoteAttData.account_conuntry ?? "";
            response.bead_num = tariff.bead_size;
            response.standing_data = remoteData.standing_data;
        }

        private void SaveData()
        {
            playerData.SetLastRemoteAttData(remoteAttData);

            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            response.attribute_data = remoteAttData;

            virtualServer.SendPacket(response);
        }
    }
}
