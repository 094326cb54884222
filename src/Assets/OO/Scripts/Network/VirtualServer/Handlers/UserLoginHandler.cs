/*
 * Answers a login. It loads the saved remote user and attribute data and falls back to default
 * data from a PlayerInitialData resource when none is stored. SaveData then puts the result into
 * the player data and storage, and Response sends both back with status 1. A first login therefore
 * saves the defaults, so later logins find stored data.
 */
using System;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;
using Assets.OO.Scripts.RemoteConfig;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    public class UserLoginHandler : Handler
    {
        private Packet.UserLogin request;
        private Packet.UserLoginRes response;

        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.UserLogin>(_data);
            response = new Packet.UserLoginRes();
        }

        private void Process()
        {
            LoadRemoteData();
            LoadRemoteAttData();
        }

        private void LoadRemoteData()
        {
            //確認有沒有玩家登入資料存在
            remoteData = MonoSingleton<StorageService>.Instance.LoadRemoteData();

            // Stored data is used as it is; the default applies only when storage returns null.
            if (remoteData != null) return;

            Debug.Log("使用預設檔案");
            //沒有的話用 xml 檔
            var defaultData = (PlayerInitialData) Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
            //然後塞檔
            remoteData = defaultData.remoteData.DeepClone();
        }

        private void LoadRemoteAttData()
        {
            remoteAttData = MonoSingleton<StorageService>.Instance.LoadRemoteAttData();
            
            if (remoteAttData != null) return;
            
            var defaultData = (PlayerInitialData) Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
            remoteAttData = defaultData.remoteAttData.DeepClone();

            // Only new default attribute data gets the emerald amount from remote config, cast
            // from long to int. It also gets a create_date in UTC yyyyMMddHHmmss digits, unlike
            // the UTC+8 time the mission list uses.
            var playerInitialEmerald = (int)MonoSingleton<RemoteConfigService>.Instance
                .GetConfig(ConfigKeys.PlayerInitialEmerald).LongValue;
            
            remoteAttData.account_emerald = playerInitialEmerald;
            remoteAttData.create_date = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        }
        
        private void SaveData()
        {
            playerData.SetLastRemoteData(remoteData);
            playerData.SetLastRemoteAttData(remoteAttData);
            
            MonoSingleton<StorageService>.Instance.SaveRemoteData(remoteData);
            MonoSingleton<StorageService>.Instance.SaveRemoteAttData(remoteAttData);
        }

        private void Response()
        {
            response.status_code = 1;
            response.user_data = remoteData;
            response.attribute_data = remoteAttData;
            virtualServer.SendPacket(response);
        }
    }
}
