/*
 * Pays emeralds for newly invited friends. Initial loads the stored claim record through
 * TakeFriendClaimRewardRequestHandler.LoadClaimReward. It keeps only the requested friends whose
 * access id is not yet in that record. Process pays when the whole batch fits under the limit.
 * SaveData stores the record under "FriendClaimReward" together with the attribute data.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// Takes the invite reward for the friends named: emeralds for each friend not yet paid for, refused past invited_limit.
    /// </summary>
    public class FriendInvitedClaimRewardRequestHandler : Handler
    {
        private Packet.FriendInvitedClaimRewardRequest request;

        private Packet.AttributeUnit remoteAttData;
        private Packet.TakeFriendClaimRewardResponses claimReward;
        private List<Packet.UserFriend> newFriends;
        private bool isClaimed;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.FriendInvitedClaimRewardRequest>(_data);

            remoteAttData = playerData.GetLastRemoteAttData();
            claimReward = TakeFriendClaimRewardRequestHandler.LoadClaimReward();
            newFriends = request.friend_data
                .Where(_friend => !claimReward.friend_data.Exists(_paid => _paid.friend_access_id == _friend.friend_access_id))
                .ToList();
        }

        private void Process()
        {
            // All or nothing: with invited_number 8, invited_limit 10 and three new friends, 8 + 3
            // > 10 refuses all three. An empty batch is refused as well.
            isClaimed = newFriends.Count > 0 && claimReward.invited_number + newFriends.Count <= claimReward.invited_limit;

            if (!isClaimed) return;

            var emeraldModifier = new EmeraldModifier(remoteAttData);
            // The payout is invitedRewardEmerald per new friend, so three friends at 50 each give
            // 150.
            emeraldModifier.SetAmount(newFriends.Count * MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().invitedRewardEmerald);
            MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(emeraldModifier);

            claimReward.invited_number += newFriends.Count;
            claimReward.friend_data.AddRange(newFriends);
        }

        private void SaveData()
        {
            // The claim record and the attributes are stored even when nothing was claimed.
            MonoSingleton<StorageService>.Instance.SaveServerData("FriendClaimReward", claimReward);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            var response = new Packet.FriendInvitedClaimRewardResponses();
            // Status 0 also covers a request whose friends were all paid for already, and the
            // attribute data is sent in either case.
            response.status_code = isClaimed ? 1 : 0;
            if (isClaimed)
            {
                response.friend_data.AddRange(newFriends);
            }
            response.attribute_data = remoteAttData;

            virtualServer.SendPacket(response);
        }
    }
}
