// Stands in for the Unity engine's RenderSettings: the values are kept, nothing is drawn.
namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public sealed class RenderSettings : Object
	{
		public static Material skybox { get; set; }
		public static Color ambientLight { get; set; }
		public static float ambientIntensity { get; set; } = 1f;
		public static int defaultReflectionResolution { get; set; } = 128;
		public static float reflectionIntensity { get; set; } = 1f;
		public static int reflectionBounces { get; set; } = 1;
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; } = 0.01f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static float haloStrength { get; set; } = 0.5f;
		public static float flareFadeSpeed { get; set; } = 3f;
		public static float flareStrength { get; set; } = 1f;
	}
}
