/*
 * Returns the player's saved mailbox. On the first request it builds a mailbox from the configured
 * welcome mails, and SaveData stores it. Process sets mailBox, which SaveData and Response both
 * read.
 */
using Assets.OO.Scripts.Network.VirtualServer.Services;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class MessageListHandler : Handler
    {
        private Packet.MessageListRes mailBox;

        private void Process()
        {
            mailBox = MonoSingleton<StorageService>.Instance.LoadServerData<Packet.MessageListRes>("MailBox");

            // A saved mailbox is used as it is, even an empty one. Welcome mails are added only
            // when nothing was saved.
            if (mailBox != null) return;

            //新玩家的信箱: 設定檔的歡迎禮物
            mailBox = new Packet.MessageListRes();
            mailBox.message.AddRange(MonoSingleton<TableService>.Instance.GetVirtualServerResponseSettings().welcomeMails);
        }

        private void SaveData()
        {
            MonoSingleton<StorageService>.Instance.SaveServerData("MailBox", mailBox);
        }

        private void Response()
        {
            mailBox.status_code = 1;

            virtualServer.SendPacket(mailBox);
        }
    }
}
