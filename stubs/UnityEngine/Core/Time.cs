// Unity engine stand-in: Time, advanced by a fixed step each frame so that runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The simulated seconds one frame lasts.</summary>
		public const float FrameStep = 0.05f;

		public static float time { get; private set; }

		public static float deltaTime { get { return FrameStep * timeScale; } }

		public static float unscaledDeltaTime { get { return FrameStep; } }

		public static float realtimeSinceStartup { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		internal static void Advance()
		{
			time += deltaTime;
			realtimeSinceStartup += FrameStep;
			frameCount++;
		}

		internal static void Reset()
		{
			time = 0;
			realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
