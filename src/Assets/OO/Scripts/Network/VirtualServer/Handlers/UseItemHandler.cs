/*
 * Handles using an item. Initial decodes the request, clones the Player singleton's remote data
 * and finds the owned item with the requested code. Validate rejects a missing item or an amount
 * that is too small. Process applies an ItemModifier, SaveData stores the data, and Response
 * returns the matched item entry.
 */
using System;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using Packet;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class UseItemHandler : Handler
    {
        private Packet.UseItem request;
        private Packet.UseItemRes response;
        
        private Packet.UserData remoteData;
        private Packet.UserItem targetUserItem;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.UseItem>(_data);
            response = new Packet.UseItemRes();
            
            //資料處理

            //初始化
            remoteData = MonoSingleton<Player>.Instance.m_RemoteData.DeepClone();
            targetUserItem = remoteData.user_item.Find((_userItem) => _userItem.item_code == request.item_data.item_code);
        }

        private void Validate()
        {
            if (targetUserItem == null)
            {
                throw new NullReferenceException();
            }

            // An exact match passes: owning 3 and asking for 3 is allowed, while asking for 4
            // throws.
            if (targetUserItem.item_amount < request.item_data.item_amount)
            {
                throw new Exception();
            }

        }


        private void Process()
        {
            //消耗道具
            var itemModifier = new ItemModifier(remoteData);
            itemModifier.SetCode(request.item_data.item_code);
            itemModifier.SetAmount(request.item_data.item_amount);
            MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(itemModifier);
        }

        private void SaveData()
        {
            playerData.SetLastRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
        }

        private void Response()
        {
            response.status_code = 1;
            // Sends the entry that Initial found in the cloned data.
            response.item_data = targetUserItem;

            virtualServer.SendPacket(response);
        }
    }
}
