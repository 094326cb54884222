/*
 * Answers a request for one kind of user data. Initial decodes the request, and Response picks a
 * reply builder from its ask_type. The Role, Pet, Item and MapStage builders each copy one list
 * from the last remote user data into a reply with status 1 and attach the last remote attribute
 * data. The Friend builder sends only the header and attribute data, and the attribute builder
 * sends that data alone.
 */
using System.Collections.Generic;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class UserAskGameDataHandler : Handler
    {
        private Packet.UserAskGameData request;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.UserAskGameData>(_data);
        }

        private void Response()
        {
            // An ask type not listed here matches no case, so no reply is sent.
            switch (request.ask_type.ToAskDataType())
            {
                case AskDataType.Role:
                    RespUserRoleData();
                    break;
                case AskDataType.Pet:
                    RespUserPetData();
                    break;
                case AskDataType.Item:
                    RespUserItemData();
                    break;
                case AskDataType.MapStage:
                    RespUserMapStageData();
                    break;
                case AskDataType.Friend:
                    RespUserFriendData();
                    break;
                case AskDataType.AttributeUnit:
                    RespUserAttributeUnit();
                    break;
            }
        }

        private void RespUserRoleData()
        {
            var response = new Packet.ReplyUserRoleData();
            // These replies put the status in a HeaderBase, unlike the attribute reply below,
            // which sets status_code directly.
            response.header_base = new Packet.HeaderBase() { status_code = 1 };
            // AddRange copies the list's entries into the reply's own list.
            response.user_role.AddRange(playerData.GetLastRemoteData().user_role);
            response.attribute_data = playerData.GetLastRemoteAttData();
            
            virtualServer.SendPacket(response);
        }

        private void RespUserPetData()
        {
            var response = new Packet.ReplyUserPetData();
            response.header_base = new Packet.HeaderBase() { status_code = 1 };
            response.user_pet.AddRange(playerData.GetLastRemoteData().user_pet);
            response.attribute_data = playerData.GetLastRemoteAttData();
            
            virtualServer.SendPacket(response);
        }

        private void RespUserItemData()
        {
            var response = new Packet.ReplyUserItemData();
            response.header_base = new Packet.HeaderBase() { status_code = 1 };
            response.user_item.AddRange(playerData.GetLastRemoteData().user_item);
            response.attribute_data = playerData.GetLastRemoteAttData();
            
            virtualServer.SendPacket(response);
        }

        private void RespUserMapStageData()
        {
            var response = new Packet.ReplyUserMapStageData();
            response.header_base = new Packet.HeaderBase() { status_code = 1 };
            response.map_stage.AddRange(playerData.GetLastRemoteData().map_stage);
            response.attribute_data = playerData.GetLastRemoteAttData();
            
            virtualServer.SendPacket(response);
        }

        /// <summary>
        /// 離線伺服器沒有好友
        /// </summary>
        private void RespUserFriendData()
        {
            // Only the header and attribute data are filled, so no friend entries are added.
            var response = new Packet.ReplyUserFriendData();
            response.header_base = new Packet.HeaderBase() { status_code = 1 };
            response.attribute_data = playerData.GetLastRemoteAttData();
            
            virtualServer.SendPacket(response);
        }

        private void RespUserAttributeUnit()
        {
            var response = new Packet.ReplyUserAttributeUnit();
            // This reply type carries status_code itself and sends the attribute data as
            // user_attribute.
            response.status_code = 1;
            response.user_attribute = playerData.GetLastRemoteAttData();

            virtualServer.SendPacket(response);
        }
        
        
        
    }
}
