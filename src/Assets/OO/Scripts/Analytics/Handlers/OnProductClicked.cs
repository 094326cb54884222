/*
 * Logs a product click to Firebase and to TapDB using a product ID string.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnProductClicked : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private string productID;
        #endregion

        public override void Initial(params object[] _params)
        {
            // A null argument passes the cast and is logged as is; a non-string argument throws.
            productID = (string)_params[0];
        }

        protected override void LogEvent()
        {
            // The product ID is part of the Firebase event name, so each product gets its own
            // event name.
            FirebaseAnalytics.LogEvent(string.Format("{0} {1} {2}", Event.OnProductClicked, " ProductID ", productID));
            
            var dic = new Dictionary<string, object>();
            dic.Add("Product", productID);
            TapDB.onEvent(TapDBEvent.ProductClick.ToString(), dic);
        }
    }
}
