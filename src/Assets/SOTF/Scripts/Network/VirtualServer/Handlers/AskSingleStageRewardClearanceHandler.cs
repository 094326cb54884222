using System.Linq;
using Assets.OO.Scripts.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Services;
using Assets.OO.Scripts.Network.VirtualServer.Services.Resources.Modifiers;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using UnityEngine;

namespace Assets.OO.Scripts.Network.VirtualServer.Handlers
{
    /// <summary>
    /// 關卡結算: 勝利時 (stage_score > 0) 依關卡設定的 ScoreLevel 給星數, 記錄關卡分數 (5000 以上即過關, 開放下一關), 發放過關獎勵;
    /// 勝負都扣掉用掉的道具
    /// </summary>
    public class AskSingleStageRewardClearanceHandler : Handler
    {
        private Packet.AskSingleStageRewardClearance request;
        private Packet.ReplySingleStageRewardClearance response;

        private Packet.UserData remoteData;
        private Packet.AttributeUnit remoteAttData;
        private StageSettingData stageSetting;

        private void Initial(byte[] _data)
        {
            request = ProtoUtility.Decode<Packet.AskSingleStageRewardClearance>(_data);

            response = new Packet.ReplySingleStageRewardClearance();

            remoteData = playerData.GetLastRemoteData();
            remoteAttData = playerData.GetLastRemoteAttData();

            //1100000 + 世界 * 1000 + 關卡
            var worldID = ((request.stage_id - 1100000) / 1000).ToString("00");
            stageSetting = StageSetting.Load(worldID).StageList[request.stage_id % 1000 - 1];
        }

        private void Process()
        {
            ConsumeUsedItems();

            if (request.stage_score <= 0) return;

            response.start_number = stageSetting.ScoreLevel.Count(_scoreLevel => request.stage_score >= _scoreLevel);

            SaveMapStage();
            ProcessPassBonus(stageSetting.GetMergedPassBonus());
        }

        private void ConsumeUsedItems()
        {
            foreach (var _useItem in request.use_item_data)
            {
                //普通骰子 (D00xxx) 可以一直用
                if (_useItem.item_code.ToCodeType() == CodeType.Dice && _useItem.item_code % 100000 / 1000 == 0) continue;

                var itemModifier = new ItemModifier(remoteData);
                itemModifier.SetCode(_useItem.item_code);
                itemModifier.SetAmount(-_useItem.item_amount);
                MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(itemModifier);
            }
        }

        private void SaveMapStage()
        {
            var mapStage = remoteData.map_stage.Find(_mapStage => _mapStage.map_id == request.stage_id)
                ?? remoteData.map_stage.Push(new Packet.MapStage { ComposeKey = "-", account_sid = remoteData.account_sid, map_id = request.stage_id });

            mapStage.map_score = Mathf.Max(mapStage.map_score, request.stage_score);
        }

        private void ProcessPassBonus(StageBonus _passBonus)
        {
            if (_passBonus.Money > 0)
            {
                var goldModifier = new GoldModifier(remoteAttData);
                goldModifier.SetAmount(_passBonus.Money);
                MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(goldModifier);

                AddReward(RewardType.Gold, goldModifier.GetResultSnapShotCode(), _passBonus.Money);
            }

            if (_passBonus.Diamond > 0)
            {
                var emeraldModifier = new EmeraldModifier(remoteAttData);
                emeraldModifier.SetAmount(_passBonus.Diamond);
                MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(emeraldModifier);

                AddReward(RewardType.Emerald, emeraldModifier.GetResultSnapShotCode(), _passBonus.Diamond);
            }

            if (!string.IsNullOrEmpty(_passBonus.Item))
            {
                var itemModifier = new ItemModifier(remoteData);
                itemModifier.SetCode(IDConverter.GetNumericID(_passBonus.Item));
                itemModifier.SetAmount(1);
                MonoSingleton<UserResourcesService>.Instance.ExcuteModifier(itemModifier);

                AddReward(RewardType.Item, itemModifier.GetResultSnapShotCode(), 1);
            }
        }

        private void AddReward(RewardType _rewardType, int _code, int _amount)
        {
            response.stage_reward.Add(new Packet.UserReward { reward_type = (int)_rewardType, reward_code = _code, reward_amount = _amount });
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
            response.attribute_data = remoteAttData;

            virtualServer.SendPacket(response);
        }
    }
}
