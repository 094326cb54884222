/*
 * Logs a page navigation click to Firebase and to TapDB from one Page argument.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase.Analytics;
using UnityEngine;
using System.Collections.Generic;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnGoToPageClicked : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private Page page;
        #endregion

        public override void Initial(params object[] _params)
        {
            page = (Page)_params[0];
        }

        protected override void LogEvent()
        {
            // The literal already has spaces and the format adds more, so the name reads
            // OnGoToPageClicked, two spaces, Page, two spaces, then the page.
            FirebaseAnalytics.LogEvent(string.Format("{0} {1} {2}", Event.OnGoToPageClicked, " Page ", page));

            var dic = new Dictionary<string, object>();
            // Stored as the Page enum value, not as its string.
            dic.Add("Page", page);
            TapDB.onEvent(TapDBEvent.MainClick.ToString(), dic);
        }
    }
}
