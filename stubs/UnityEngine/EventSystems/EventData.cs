// Stands in for the Unity engine's BaseEventData and PointerEventData.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
		public bool dragging { get; set; }
		public GameObject pointerPress { get; set; }
	}
}
