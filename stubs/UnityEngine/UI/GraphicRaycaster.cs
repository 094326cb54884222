// Stands in for the Unity engine's UI GraphicRaycaster.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : BaseRaycaster
	{
	}
}
