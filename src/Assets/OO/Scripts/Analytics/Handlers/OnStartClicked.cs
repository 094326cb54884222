/*
 * Logs a start button press to Firebase, and to TapDB with the local hour of the click.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase.Analytics;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnStartClicked : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private DateTime? now;
        #endregion

        public override void Initial(params object[] _params)
        {
            // A first argument that is not a DateTime leaves now null, and LogEvent then sends
            // nothing.
            now = _params.ElementAtOrDefault(0) as DateTime?;
        }

        protected override void LogEvent()
        {
            if (!now.HasValue)
            {
                return;
            }
            FirebaseAnalytics.LogEvent(Event.OnStartClicked.ToString());

            var dic = new Dictionary<string, object>();
            // Only the hour is kept, zero-padded, so 9:45 gives 09.
            dic.Add("LocalTime", now.Value.Hour.ToString("00"));
            TapDB.onEvent(TapDBEvent.ClickStart.ToString(), dic);
        }
    }
}
