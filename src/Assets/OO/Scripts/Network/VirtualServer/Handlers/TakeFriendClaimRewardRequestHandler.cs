using Assets.OO.Scripts.Network.VirtualServer.Services;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// The invite reward so far: the friends it was taken for, out of invited_limit.
    /// </summary>
    public class TakeFriendClaimRewardRequestHandler : Handler
    {
        private void Response()
        {
            var response = LoadClaimReward();
            response.status_code = 1;

            virtualServer.SendPacket(response);
        }

        /// <summary>
        /// The saved invite reward, or none taken yet.
        /// </summary>
        public static Packet.TakeFriendClaimRewardResponses LoadClaimReward()
        {
            // With nothing saved, a fresh record is built with invited_limit from the settings and
            // no friends taken. It is not saved here, so every call builds it again until
            // something saves one.
            return MonoSingleton<StorageService>.Instance.LoadServerData<Packet.TakeFriendClaimRewardResponses>("FriendClaimReward")
                ?? new Packet.TakeFriendClaimRewardResponses { invited_limit = MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().invitedLimit };
        }
    }
}
