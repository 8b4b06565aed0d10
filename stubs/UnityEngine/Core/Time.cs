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

		/// <summary>The seconds since the app started: the engine's start-up (splash screen) takes StartupSeconds before the first scene.</summary>
		public static float realtimeSinceStartup { get; internal set; } = StartupSeconds;

		const float StartupSeconds = 2f;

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
			realtimeSinceStartup = StartupSeconds;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
