/*
 * Settles a finished single-player stage. Initial decodes the request and loads that stage's
 * settings. Process removes the used items and, for a positive score, counts stars, keeps the best
 * score and pays the merged pass bonus. SaveData stores both user and attribute data, and Response
 * sends the new attributes. The bonus is paid on every positive score, not only on the first
 * clear.
 */
using System.Linq;
using Assets.OO.Scripts.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Services;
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
            // Example: stage_id 1102007 loads world "02" from (1102007 - 1100000) / 1000 = 2 and
            // takes StageList index 7 - 1 = 6.
            stageSetting = StageSetting.Load(worldID).StageList[request.stage_id % 1000 - 1];
        }

        private void Process()
        {
            // This runs ahead of the early return below, which is what makes a lost stage use up
            // its items as well.
            MonoSingleton<UserResourcesService>.Instance.ConsumeUsedItems(remoteData, request.use_item_data);

            if (request.stage_score <= 0) return;

            // Stars count the ScoreLevel thresholds the score reaches: with levels 5000, 8000 and
            // 12000, a score of 9000 gives 2.
            response.start_number = stageSetting.ScoreLevel.Count(_scoreLevel => request.stage_score >= _scoreLevel);

            SaveMapStage();
            ProcessPassBonus(stageSetting.GetMergedPassBonus());
        }

        private void SaveMapStage()
        {
            // The first clear adds a MapStage entry for the stage and later clears reuse it; the
            // entry Push returns is the one scored below.
            var mapStage = remoteData.map_stage.Find(_mapStage => _mapStage.map_id == request.stage_id)
                ?? remoteData.map_stage.Push(new Packet.MapStage { ComposeKey = "-", account_sid = remoteData.account_sid, map_id = request.stage_id });

            // Keeps the higher score, so a weaker replay cannot drop a stage back under the mark
            // that opens the next one.
            mapStage.map_score = Mathf.Max(mapStage.map_score, request.stage_score);
        }

        private void ProcessPassBonus(StageBonus _passBonus)
        {
            // Gold and emerald reward codes are their CodeType value times 100000, matching the
            // item_code / 100000 kind rule.
            if (_passBonus.Money > 0) GiveReward(RewardType.Gold, (int)CodeType.Gold * 100000, _passBonus.Money);
            if (_passBonus.Diamond > 0) GiveReward(RewardType.Emerald, (int)CodeType.Emerald * 100000, _passBonus.Diamond);
            if (!string.IsNullOrEmpty(_passBonus.Item)) GiveReward(RewardType.Item, IDConverter.GetNumericID(_passBonus.Item), 1);
        }

        private void GiveReward(RewardType _rewardType, int _code, int _amount)
        {
            MonoSingleton<UserResourcesService>.Instance.GiveReward(remoteData, remoteAttData, _code, _amount);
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
