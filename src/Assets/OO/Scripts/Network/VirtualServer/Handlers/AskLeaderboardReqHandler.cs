/*
 * Answers a leaderboard request in Response alone. It builds the player's own entry from the last
 * user and attribute data. For request types other than 3 it adds the settings' leaderboard
 * entries. All entries are then sorted by score and numbered from 1. Two views of that board are
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// Leaderboards: 1 weekly and 2 total place the player among the other players of the settings, 3 among the player's friends.
    /// Places follow the score; user_leaderboard holds the places next to the player's.
    /// </summary>
    public class AskLeaderboardReqHandler : Handler
    {
        private Packet.AskLeaderboardRankingReq request;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.AskLeaderboardRankingReq>(_data);
        }

        private void Response()
        {
            var remoteData = playerData.GetLastRemoteData();
            var remoteAttData = playerData.GetLastRemoteAttData();

            var mine = new Packet.Leaderboard
            {
                account_sid = remoteAttData.account_sid,
                account_nickname = remoteAttData.account_nickname,
                sns_access_id = "-",
                rank = remoteAttData.battle_rank,
                score = remoteData.standing_data.total_score,
                country = remoteData.account_country
            };

            var board = new List<Packet.Leaderboard> { mine };
            // For type 3 the board holds only the player, who then takes place 1 and is the whole
            // of both lists.
            if (request.request_type != 3)
            {
                board.AddRange(MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().leaderboard.Select(_entry => _entry.DeepClone()));
            }

            // OrderByDescending is a stable sort, so the player, added first, ranks above any
            // other entry with the same score.
            board = board.OrderByDescending(_entry => _entry.score).ToList();
            for (int i = 0; i < board.Count; i++)
            {
                board[i].place = i + 1;
            }

            var response = new Packet.AskLeaderboardRankingRes();
            response.status_code = 1;
            response.leaderboard_type = request.request_type;
            // start_index and end_index are both inclusive places counted from 1, so 1 to 10
            // returns the top ten.
            response.leaderboard.AddRange(board.Where(_entry => _entry.place >= request.start_index && _entry.place <= request.end_index));
            // Keeps the places within two of the player's own, at most five entries; a player in
            // place 1 gets places 1 to 3.
            response.user_leaderboard.AddRange(board.Where(_entry => Math.Abs(_entry.place - mine.place) <= 2));

            virtualServer.SendPacket(response);
        }
    }
}
