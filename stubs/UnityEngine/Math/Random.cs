// Unity engine stand-in: Random.
namespace UnityEngine
{
	/// <summary>
	/// Random numbers from a fixed seed, so that runs of the game repeat.
	/// </summary>
	public static class Random
	{
		private static readonly System.Random _generator = new System.Random(0);

		/// <summary>
		/// From min up to but not including max; min when max is not above it.
		/// </summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return _generator.Next(min, max);
		}

		/// <summary>
		/// From min to max, both included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)_generator.NextDouble() * (max - min);
		}
	}
}
