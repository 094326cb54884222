/*
 * Reports the clicked shop label to TapDB; SendEvent finds this handler by its class name
 * OnShopLabelClicked.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnShopLabelClicked : EventHandlerBase
    {
        #region Runtime Value.
        [Header("Runtime Value.")]
        [SerializeField]
        private UIShopPanel.FirstPageEnumLList label;
        #endregion

        public override void Initial(params object[] _params)
        {
            // The argument must be a boxed FirstPageEnumLList value.
            label = (UIShopPanel.FirstPageEnumLList)_params[0];
        }

        protected override void LogEvent()
        {
            var dic = new Dictionary<string, object>();
            dic.Add("Label", label);
            TapDB.onEvent(TapDBEvent.LabelClick.ToString(), dic);
        }
    }
}
