// Stands in for the ad network: no ad network is here, so where the game would show an ad
// the service answers at once that the ad was watched to the end.
using System;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Assets.OO.Scripts.Analytics;
using UnityEngine;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

namespace Assets.OO.Scripts.Advertisement
{
    public class Service : MonoSingleton<Service>
    {
        #region Runtime Ref.
        [Header("Runtime Ref.")]
        [SerializeField]
        private DataTable dataTable;
        #endregion

        public Service Initial(DataTable _dataTable)
        {
            dataTable = _dataTable;
            return this;
        }

        public void WatchAdvertisemant(UsageFlow _usageFlow, Action<Result> _resultAction)
        {
            MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnADPlayed, _usageFlow);
            _resultAction?.Invoke(Result.Finished);
        }
    }
}
