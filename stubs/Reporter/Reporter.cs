// Stands in for the in-game log viewer asset (Reporter) with the game's stats-monitor hooks.
// No log viewer is drawn here, so nothing raises the hooks.
using System;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public Action OnStatsMonitorToggleClick;
	public Action<float> OnStatsMonitorScaleDrag;
}
