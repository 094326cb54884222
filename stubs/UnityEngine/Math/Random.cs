// Stands in for the Unity engine's Random: a seedable generator, the same sequence on every run for one seed.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed;
		static System.Random s_Random = new System.Random(0);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Random = new System.Random(value); }
		}

		// Min inclusive, max exclusive (max when min == max).
		public static int Range(int min, int max)
		{
			if (min >= max)
				return min;
			return s_Random.Next(min, max);
		}

		// Min and max inclusive.
		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
		}
	}
}
