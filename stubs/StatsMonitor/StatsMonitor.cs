// Stands in for the Stats Monitor asset (StatsMonitor.StatsMonitor), the on-screen FPS/memory overlay.
// No overlay is drawn here: Toggle and Scale change nothing on screen.
using UnityEngine;

namespace StatsMonitor
{
	public class StatsMonitor : MonoBehaviour
	{
		public int Scale { get; set; }

		public void Toggle()
		{
		}
	}
}
