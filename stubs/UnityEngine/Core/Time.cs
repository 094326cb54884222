// Stands in for the Unity engine: UnityEngine.Time, on virtual time (each frame is a fixed step).
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 30f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameStep;
			realtimeSinceStartup += FrameStep;
			deltaTime = FrameStep * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
