/*
 * Claims mails from the saved mailbox. Initial picks the stored mails whose message_sid the
 * request names. Process pays each of those rewards to the cached profile and removes the mail
 * from the mailbox. SaveData writes the mailbox and both profile parts back. Response reports 1
 * when at least one mail matched and -43 otherwise. Process and Response both depend on
 * receivedMails from Initial. Sids in the request that name no stored mail are ignored, and a sid
 * repeated in the request still matches its mail only once.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// Receives the mails named (one, or every gift mail): their gold, emeralds or items go to the player and the mails leave the mailbox.
    /// </summary>
    public class MessageActionHandler : Handler
    {
        private Packet.MessageAction request;

        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;
        private Packet.MessageListRes mailBox;
        private List<Packet.message> receivedMails;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.MessageAction>(_data);

            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();
            // A player with no saved mailbox gets an empty one, so nothing matches and Response
            // sends -43.
            mailBox = MonoSingleton<StorageService>.Instance.LoadServerData<Packet.MessageListRes>("MailBox") ?? new Packet.MessageListRes();
            // ToList copies the matches into a separate list, so Process can remove them from
            // mailBox.message while it loops over this copy.
            receivedMails = mailBox.message.Where(_mail => request.message_sid.Contains(_mail.message_sid)).ToList();
        }

        private void Process()
        {
            foreach (var mail in receivedMails)
            {
                MonoSingleton<UserResourcesService>.Instance.GiveReward(remoteData, remoteAttData, GetRewardCode(mail), mail.item_amount);

                mailBox.message.Remove(mail);
            }
        }

        /// <summary>
        /// The reward code carries the CodeType in its digits above 100000. Gold gives 6 * 100000 =
        /// 600000, emerald gives 700000, and an item passes its own item_sid. Any other type gives
        /// 0.
        /// </summary>
        private static int GetRewardCode(Packet.message _mail)
        {
            switch ((Packet.ETransferType)_mail.item_type)
            {
                case Packet.ETransferType.gold:
                    return (int)CodeType.Gold * 100000;
                case Packet.ETransferType.emerald:
                    return (int)CodeType.Emerald * 100000;
                case Packet.ETransferType.item:
                    return (int)_mail.item_sid;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// This also runs when no mail matched; in that case the files are rewritten unchanged.
        /// </summary>
        private void SaveData()
        {
            MonoSingleton<StorageService>.Instance.SaveServerData("MailBox", mailBox);
            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            // The status depends only on whether any mail matched. It does not depend on the size
            // of the reward paid.
            var response = new Packet.MessageActionRes();
            //沒有可領取的信件: -43
            response.status_code = receivedMails.Count > 0 ? 1 : -43;

            virtualServer.SendPacket(response);
        }
    }
}
