/*
 * Settles a quick battle. Every report consumes the used items and counts one more game. A win
 * (battle_status 2) also pays back twice the ticket for the current rank, adds the configured win
 * experience, may raise the rank, and advances the bonus-stage win count. Initial caches the
 * settings and both profile parts. Process changes them, SaveData writes them to PlayerData and
 * storage, and Response reports experience, attributes, standings and bonus-stage info.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Tables;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// 快速對戰結算 (battle_status 2 勝利): 賭注在配對時已收, 勝者拿回雙方賭注並得到經驗, 經驗到了下一階級的 lower_limit 就升階;
    /// 勝場數到了 required_win_times 開放加成關卡; 扣掉用掉的道具
    /// </summary>
    public class UpdateUserWorldScoreHandler : Handler
    {
        private Packet.UpdateUserWorldScore request;
        private Packet.UpdateUserWorldScoreRes response;

        private VirtualServerResponseSettings settings;
        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.UpdateUserWorldScore>(_data);

            response = new Packet.UpdateUserWorldScoreRes();

            settings = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings();
            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
        }

        private void Process()
        {
            // Items are consumed on losses as well.
            MonoSingleton<UserResourcesService>.Instance.ConsumeUsedItems(remoteData, request.use_item_data);

            remoteData.standing_data.total_timers++;

            if (request.battle_status == 2)
            {
                ProcessWin();
            }

            response.status_code = 1;
        }

        private void ProcessWin()
        {
            // This is the tariff for the rank before this win. battle_rank counts from 1.
            var tariff = settings.quickRankTariffs[remoteAttData.battle_rank - 1];

            var goldModifier = new GoldModifier(remoteAttData);
            // With tickets 100, the player gains 200 gold.
            goldModifier.SetAmount(tariff.tickets * 2);
            MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(goldModifier);

            remoteData.standing_data.win_timers++;
            remoteAttData.battle_experience += settings.quickBattleWinExperience;
            // total_score is overwritten with the total experience rather than added to
            // separately.
            remoteData.standing_data.total_score = remoteAttData.battle_experience;

            // FindLast takes the last tariff whose lower_limit the experience has reached, so the
            // tariffs must be listed by ascending lower_limit. For example, with limits 0, 100 and
            // 300, an experience of 150 picks the second tariff.
            var newTariff = settings.quickRankTariffs.FindLast(_tariff => remoteAttData.battle_experience >= _tariff.lower_limit);

            // The rank can only rise here. A jump of several ranks in one win sends a single
            // message going straight from the old rank to the new one.
            if (newTariff.rank > tariff.rank)
            {
                response.rank_up_message.Add(new Packet.RankUpMessage
                {
                    type = 5,
                    origin_rank = tariff.rank,
                    rank = newTariff.rank,
                    oringin_friend_present = tariff.friend_present,
                    friend_present = newTariff.friend_present,
                    origin_gold_tree_harvest_amount = tariff.gold_farm,
                    gold_tree_harvest_amount = newTariff.gold_farm
                });

                // The attribute data and the standings each hold the rank, so both are updated
                // together.
                remoteAttData.battle_rank = newTariff.rank;
                remoteData.standing_data.battle_rank = newTariff.rank;
            }

            var openingInfo = remoteData.bonus_stage_opening_info;
            openingInfo.player_win_times++;
            // The flag is recomputed on every win. With required_win_times 3, wins one and two
            // leave it false and the third sets it true.
            openingInfo.isOpenBonusStage = openingInfo.player_win_times >= openingInfo.required_win_times;
        }

        private void SaveData()
        {
            playerData.SetLastRemoteData(remoteData);
            playerData.SetLastRemoteAttData(remoteAttData);

            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            // These are read after Process, so they show the settled values.
            response.rank_score = remoteAttData.battle_experience;
            response.attribute_data = remoteAttData;
            response.rank_data = remoteData.standing_data;
            response.bonus_stage_opening_info = remoteData.bonus_stage_opening_info;

            virtualServer.SendPacket(response);
        }
    }
}
