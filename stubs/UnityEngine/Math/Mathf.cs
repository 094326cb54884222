// Stands in for the Unity engine's Mathf.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int value) => Math.Abs(value);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);

		public static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);
		public static float Clamp(float value, float min, float max) => value < min ? min : (value > max ? max : value);
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}

		// Smooth gradient noise in [0, 1].
		public static float PerlinNoise(float x, float y)
		{
			int x0 = (int)Math.Floor(x);
			int y0 = (int)Math.Floor(y);
			float fx = x - x0;
			float fy = y - y0;
			float u = Fade(fx);
			float v = Fade(fy);
			float n00 = Grad(x0, y0, fx, fy);
			float n10 = Grad(x0 + 1, y0, fx - 1f, fy);
			float n01 = Grad(x0, y0 + 1, fx, fy - 1f);
			float n11 = Grad(x0 + 1, y0 + 1, fx - 1f, fy - 1f);
			float n = Lerp(Lerp(n00, n10, u), Lerp(n01, n11, u), v);
			// The result is clamped to 0..1 here, whereas Unity's noise can come out slightly
			// below 0 or above 1.
			return Clamp01(n * 0.7071f + 0.5f);
		}

		static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

		static float Grad(int ix, int iy, float dx, float dy)
		{
			uint h = (uint)(ix * 374761393 + iy * 668265263);
			h = (h ^ (h >> 13)) * 1274126177;
			switch ((h >> 16) & 3)
			{
				case 0: return dx + dy;
				case 1: return -dx + dy;
				case 2: return dx - dy;
				default: return -dx - dy;
			}
		}
	}
}
