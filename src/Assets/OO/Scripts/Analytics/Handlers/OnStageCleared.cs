/*
 * Reports a stage clear to TapDB. It sends a difficulty label for the stage, the continue count,
 * the ad item and item usage counts, and the item type. Initial needs four int arguments and takes
 * an optional fifth string.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase.Analytics;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnStageCleared : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private int stageID;

        [SerializeField]
        private int continueCount;

        [SerializeField]
        private int adItemUsed;

        [SerializeField]
        private int itemUsed;

        [SerializeField]
        private string itemUsedType = "None";
        #endregion

        public override void Initial(params object[] _params)
        {
            // The first four arguments are unboxed directly and throw if missing or not int.
            stageID = (int)_params[0];
            continueCount = (int)_params[1];
            adItemUsed = (int)_params[2];
            itemUsed = (int)_params[3];
            var type = _params.ElementAtOrDefault(4) as string;
            if (itemUsed > 0 && !string.IsNullOrEmpty(type))
            {
                itemUsedType = type;
            }
        }

        protected override void LogEvent()
        {
            var dic = new Dictionary<string, object>();
            dic.Add("Stage", GetStageIDString(stageID));
            dic.Add("ContinueCount", continueCount);
            dic.Add("ADItemUsed", adItemUsed);
            dic.Add("ItemUsed", itemUsed);
            dic.Add("ItemUsedType", itemUsedType);
            TapDB.onEvent(TapDBEvent.ClearStage.ToString(), dic);
        }

        private string GetStageIDString(int _stageID)
        {
            // Only the last three digits matter, and each 15 stages form one difficulty group. For
            // example, 2017 gives index 17, group (17-1)/15 = 1 and stage 16%15+1 = 2, so
            // Normal02.
            var indexInRegion = _stageID % 1000;
            var groupIndex = (indexInRegion - 1) / 15;
            var stageIndex = (indexInRegion - 1) % 15 + 1;
            // Indices 1-15 give Easy, 16-30 Normal and 31-45 Hard, and 46 or more give an empty
            // label. An index of 0 truncates to group 0 with stage 0, giving Easy00.
            if (groupIndex == 0)
            {
                return "Easy" + stageIndex.ToString("00");
            }
            else if (groupIndex == 1)
            {
                return "Normal" + stageIndex.ToString("00");
            }
            else if (groupIndex == 2)
            {
                return "Hard" + stageIndex.ToString("00");
            }
            else
            {
                return "";
            }
        }
    }
}
