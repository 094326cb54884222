/*
 * Reports a gacha draw to TapDB, joining the currency type and the draw count into one string.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.Network.VirtualServer.Utilities;
using Firebase.Analytics;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnGachaConfirmed : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private int currency;

        [SerializeField]
        private int count;
        #endregion

        public override void Initial(params object[] _params)
        {
            // Both arguments must be boxed ints, or unboxing throws.
            currency = (int)_params[0];
            count = (int)_params[1];
        }

        protected override void LogEvent()
        {
            var dic = new Dictionary<string, object>();
            // The count is appended with no separator, so currency type X with count 10 gives X10.
            dic.Add("Type", currency.ToMachineCurrencyType().ToString()+ count);
            TapDB.onEvent(TapDBEvent.Gacha.ToString(), dic);
        }
    }
}
