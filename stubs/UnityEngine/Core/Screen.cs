// Unity engine stand-in: Screen and SystemInfo of a stand-in phone.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920; Unity reports the real display size.
		/// </summary>
		public static int width { get { return 1080; } }

		public static int height { get { return 1920; } }

		public static bool autorotateToPortrait { get; set; }

		public static bool autorotateToPortraitUpsideDown { get; set; }

		public static bool autorotateToLandscapeLeft { get; set; }

		public static bool autorotateToLandscapeRight { get; set; }
	}

	/// <summary>Facts about the stand-in device.</summary>
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";

		public static string deviceModel { get { return "Stand-in Phone"; } }

		public static string operatingSystem { get { return "Android OS 9 / API-28"; } }

		public static int systemMemorySize { get { return 4096; } }
	}
}
