/*
 * Harvests the coin-tree fields named in the request. Process fixes the current time once. For
 * each field code one or two it asks Harvest, which pays out through a modifier on the attribute
 * data. On success it moves that field's end date to the shared next date. Any other field code
 * gets no reply entry. SaveData writes both data sets to storage.
 */
using System;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Tables;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// Harvests the coin-tree pots asked: an unlocked pot whose end date has passed pays its gold or emeralds
    /// and ripens again farmingHours later. Dates are yyyyMMddHHmmss at UTC+8.
    /// </summary>
    public class FarmingHarvestRequestHandler : Handler
    {
        private Packet.FarmingHarvestRequest request;
        private Packet.FarmingHarvestResponses response;

        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;
        private VirtualServerResponseSettings settings;
        /// <summary>
        /// Set by Process before its loop and read by Harvest, so Harvest depends on Process having
        /// set it.
        /// </summary>
        private long now;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.FarmingHarvestRequest>(_data);
            response = new Packet.FarmingHarvestResponses();

            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
            settings = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings();
        }

        private void Process()
        {
            DateTime serverNow = DateTime.UtcNow.AddHours(8);
            // A yyyyMMddHHmmss number grows with time because larger units come first, so end
            // dates are compared as plain longs.
            now = long.Parse(serverNow.ToString("yyyyMMddHHmmss"));
            // Every field harvested in one request ripens again at this same time, farmingHours
            // after now.
            long nextEndDate = long.Parse(serverNow.AddHours(settings.farmingHours).ToString("yyyyMMddHHmmss"));
            var farming = remoteData.farming_data;

            foreach (var farmingReq in request.farming_request)
            {
                var farmingRes = new Packet.FarmingRes();
                farmingRes.attribute_data = remoteAttData;

                // A refused harvest still adds a reply entry with status 0 and its unchanged end
                // date.
                switch ((UICoinTree.TreeID)farmingReq.field_code)
                {
                    case UICoinTree.TreeID.one:
                        farmingRes.status_code = Harvest(farming.one_fruit_status, farming.one_end_date) ? 1 : 0;
                        if (farmingRes.status_code == 1) farming.one_end_date = nextEndDate;
                        farmingRes.next_end_date = farming.one_end_date;
                        break;
                    case UICoinTree.TreeID.two:
                        farmingRes.status_code = Harvest(farming.two_fruit_status, farming.two_end_date) ? 1 : 0;
                        if (farmingRes.status_code == 1) farming.two_end_date = nextEndDate;
                        farmingRes.next_end_date = farming.two_end_date;
                        break;
                    default:
                        continue;
                }

                response.farming_responses.Add(farmingRes);
            }
        }

        /// <summary>
        /// Harvesting needs a nonzero fruit status, a field_status at least as high as that status,
        /// and an end date no later than now. For example, fruit status 2 with field_status 1 is
        /// refused.
        /// </summary>
        private bool Harvest(int _fruitStatus, long _endDate)
        {
            //未解鎖或尚未成熟
            if (_fruitStatus == 0 || remoteData.farming_data.field_status < _fruitStatus || _endDate > now) return false;

            Modifier modifier;
            // Coin pays the gold_farm of the tariff for the player's battle_rank, and any other
            // type pays the flat farmingEmerald.
            if ((UICoinTree.TreeType)_fruitStatus == UICoinTree.TreeType.Coin)
            {
                modifier = new GoldModifier(remoteAttData);
                modifier.SetAmount(settings.quickRankTariffs[remoteAttData.battle_rank - 1].gold_farm);
            }
            else
            {
                modifier = new EmeraldModifier(remoteAttData);
                modifier.SetAmount(settings.farmingEmerald);
            }
            MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(modifier);

            return true;
        }

        private void SaveData()
        {
            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            virtualServer.SendPacket(response);
        }
    }
}
