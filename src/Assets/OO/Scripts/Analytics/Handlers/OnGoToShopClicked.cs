/*
 * Reports a shop button click to TapDB with the player's emerald count grouped into a range.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnGoToShopClicked : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private int emerald;
        #endregion

        public override void Initial(params object[] _params)
        {
            // Expects the emerald count as a boxed int.
            emerald = (int)_params[0];
        }

        protected override void LogEvent()
        {
            var dic = new Dictionary<string, object>();
            dic.Add("OwnedEmerald", GetRangeString(emerald));
            TapDB.onEvent(TapDBEvent.ClickShop.ToString(), dic);
        }

        /// <summary>
        /// Bounds are checked in order: below 5, below 10, below 50, then 50↑. For example, 7 gives
        /// 5-9 and 50 gives 50↑; negative counts fall into 0-4.
        /// </summary>
        private string GetRangeString(int _value)
        {
            if (_value < 5)
            {
                return "0-4";
            }
            else if (_value < 10)
            {
                return "5-9";
            }
            else if (_value < 50)
            {
                return "10-49";
            }
            else
            {
                return "50↑";
            }
        }
    }
}
