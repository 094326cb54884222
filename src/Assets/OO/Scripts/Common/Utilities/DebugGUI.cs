/*
 * Connects the Reporter's stats monitor toggle and scale drag callbacks to the StatsMonitor,
 * assigning them in Awake and replacing any earlier delegates.
 */
using UnityEngine;
using System;

namespace Assets.OO.Scripts.Common.Utilities
{
    public class DebugGUI : MonoBehaviour
    {
        #region Editor Ref.
        [Header("Editor Ref.")]
        [SerializeField]
        private Reporter reporter;

        [SerializeField]
        private StatsMonitor.StatsMonitor statsMonitor;
        #endregion

        private void Awake()
        {
            reporter.OnStatsMonitorToggleClick = new System.Action(ToggleMonitor);
            reporter.OnStatsMonitorScaleDrag = new System.Action<float>(ScaleMonitor);
        }

        private void ToggleMonitor()
        {
            statsMonitor.Toggle();
        }

        private void ScaleMonitor(float _value)
        {
            // The drag value is truncated to an int, so 2.9 becomes 2.
            statsMonitor.Scale = (int)_value;
        }
    }
}
