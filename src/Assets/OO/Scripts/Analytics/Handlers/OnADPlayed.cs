/*
 * Reports an ad view to TapDB from a single UsageFlow argument.
 */
using UnityEngine;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using System.Collections.Generic;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnADPlayed : EventHandlerBase
    {
        #region Runtime Value
        [Header("Runtime Value.")]
        [SerializeField]
        private UsageFlow adUsage;
        #endregion

        public override void Initial(params object[] _params)
        {
            // Throws InvalidCastException if the first argument is not a boxed UsageFlow.
            adUsage = (UsageFlow)_params[0];
        }

        protected override void LogEvent()
        {
            string strType, tapDBKey;

            // UsageFlow values up to 3 count as rewarded ads under the AD_Type key, and higher
            // values count as interstitials under Type; for example, value 4 goes to
            // AD_Interstitial.
            if ((int)adUsage <= 3)
            {
                strType = TapDBEvent.AD_Reward.ToString();
                tapDBKey = "AD_Type";
            }
            else
            {
                strType = TapDBEvent.AD_Interstitial.ToString();
                tapDBKey = "Type";
            }

            var dic = new Dictionary<string, object>();
            dic.Add(tapDBKey, adUsage.ToString());
            TapDB.onEvent(strType, dic);
        }
    }
}
