// Stand-in for Unity's UnityEngine.Random (no Unity here): System.Random seeded by the host (Engine.Seed), so that a run repeats.
namespace UnityEngine
{
	public static class Random
	{
		internal static System.Random rng = new System.Random(0);

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
