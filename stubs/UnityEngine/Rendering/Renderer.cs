// Stands in for the Unity engine's renderers (nothing is drawn).
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		/// <summary>
		/// Returns the stored Material itself, where Unity's getter hands back a copy for this
		/// renderer.
		/// </summary>
		public Material material { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; } = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
