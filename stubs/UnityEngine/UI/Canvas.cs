// Stands in for the Unity engine's Canvas and CanvasGroup.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts { get; set; } = true;
	}
}
