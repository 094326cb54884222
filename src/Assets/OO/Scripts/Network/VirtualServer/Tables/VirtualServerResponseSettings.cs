using System.Collections.Generic;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Tables
{
    /// <summary>
    /// Start-up and shop answers of the virtual server (Resources "Tables/VirtualServer/VirtualServerResponseSettings").
    /// serverVersion: the newest client version, "a.b.c.d" padded 3/3/3/4 as GameInitializer.Version is sent.
    /// belong: below 0 a product sold alone, 0 a package, above 0 part of the package whose product_sid it names.
    /// </summary>
    public class VirtualServerResponseSettings : ScriptableObject
    {
        /// <summary>
        /// GetProductSetting searches this list before belongProductList, so a product_sid listed
        /// in both is taken from here.
        /// </summary>
        public Packet.ProductListRes productListRes;
        public Packet.ProductListRes belongProductList;
        public bool maintenance;
        public long serverVersion;

        /// <summary>A new player's mailbox.</summary>
        public List<Packet.message> welcomeMails;
        /// <summary>reach_times counts what mission_code names (Login, Win, Pet); a Daily (mission_type 1) mission comes back each day.</summary>
        public List<Packet.mission> missions;
        /// <summary>The other players on the world leaderboards.</summary>
        public List<Packet.Leaderboard> leaderboard;
        /// <summary>How many invited friends pay the invite reward, and its emeralds per friend.</summary>
        public int invitedLimit;
        /// <summary>
        /// For example, an invitedLimit of 5 with 10 emeralds each pays at most 50.
        /// </summary>
        public int invitedRewardEmerald;
        /// <summary>A coin-tree pot ripens farmingHours after its harvest and pays the gold_farm of the player's rank (coin pot) or farmingEmerald (diamond pot).</summary>
        public int farmingHours;
        public int farmingEmerald;
        /// <summary>The gacha machines, as GashaponMachineListRes lists them.</summary>
        public List<Packet.GashaponMachine> gashaponMachines;
        /// <summary>The story worlds open now: stage_id of a world's first stage, dates as yyyyMMddHHmm; the first is the one shown.</summary>
        public List<Packet.SingleStageUnit> singleStages;
        /// <summary>Versus ranks from rank 1 on: tickets is the stake of a quick battle, lower_limit..upper_limit the experience of the rank.</summary>
        public List<Packet.TariffUnit> quickRankTariffs;
        /// <summary>The AI teams a quick battle meets when no player is found, and the experience a won quick battle gives.</summary>
        public List<Packet.team> quickBattleTeams;
        public int quickBattleWinExperience;
    }
}
