/*
 * Builds the mission list reply. It walks the mission settings table and drops missions that are
 * already finished and still within their end time. It fills each remaining mission's progress
 * count from the user data and sets end times on daily missions. Finished missions are loaded from
 * storage under one key.
 */
using System;
using System.Collections.Generic;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class MissionListHandler : Handler
    {
        private void Response()
        {
            var response = new Packet.MissionListRes();
            response.status_code = 1;
            response.mission.AddRange(GetMissions(playerData.GetLastRemoteData(), LoadFinishedMissions()));

            virtualServer.SendPacket(response);
        }

        /// <summary>
        /// The player's missions not yet taken, reach_times counting what mission_code names.
        /// A daily mission (mission_type 1) ends with the day (termination_time, yyyyMMddHHmmss at UTC+8) and comes back the next day.
        /// </summary>
        public static List<Packet.mission> GetMissions(Packet.UserData _remoteData, Packet.MissionListRes _finishedMissions)
        {
            // Server time is UTC+8. The yyyyMMddHHmmss digits read as a long compare in the same
            // order as the times they encode.
            DateTime serverNow = DateTime.UtcNow.AddHours(8);
            long now = long.Parse(serverNow.ToString("yyyyMMddHHmmss"));

            var missions = new List<Packet.mission>();
            foreach (var setting in MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().missions)
            {
                // A finished entry hides its mission while its termination_time is 0 or still
                // ahead; once that time passes, the mission shows again.
                if (_finishedMissions.mission.Exists(_finished => _finished.mission_id == setting.mission_id && (_finished.termination_time == 0 || _finished.termination_time > now)))
                {
                    continue;
                }

                // Edits to reach_times and termination_time go to the DeepClone result, not to the
                // table entry.
                var mission = setting.DeepClone();
                mission.reach_times = CountReachTimes(mission.mission_code, _remoteData);
                if (mission.mission_type == 1)
                {
                    // This is the midnight that starts the next UTC+8 day.
                    mission.termination_time = long.Parse(serverNow.Date.AddDays(1).ToString("yyyyMMddHHmmss"));
                }
                missions.Add(mission);
            }

            return missions;
        }

        /// <summary>
        /// The missions whose reward was taken, or none yet.
        /// </summary>
        public static Packet.MissionListRes LoadFinishedMissions()
        {
            // When nothing is stored under the key, a new empty reply is returned instead of null.
            return MonoSingleton<StorageService>.Instance.LoadServerData<Packet.MissionListRes>("FinishedMissions") ?? new Packet.MissionListRes();
        }

        private static int CountReachTimes(string _missionCode, Packet.UserData _remoteData)
        {
            // Login always counts 1, Win reads the stored win count, Pet counts the owned pets,
            // and any other code counts 0.
            switch (_missionCode)
            {
                case "Login":
                    return 1;
                case "Win":
                    return _remoteData.standing_data.win_timers;
                case "Pet":
                    return _remoteData.user_pet.Count;
                default:
                    return 0;
            }
        }
    }
}
