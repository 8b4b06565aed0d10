using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Device identity and orientation helpers. Instance always builds the Android implementation,
	/// and the orientation checks are static.
	/// </summary>
	public abstract class DeviceUtils
	{
		public static string kAndroidOsName = "Android";
		public static string kiOSName = "iPhone OS";
		
		/// <summary>
		/// Stores the DeviceUtils singleton
		/// </summary>
		private static DeviceUtils _instance;
		
		/// <summary>
		/// Attempt to get the unique identifier from the OS
		/// </summary>
		public abstract string Idfv  { get; }
		
		/// <summary>
		/// Attempt to get the unique advertiser identifier from the OS
		/// </summary>
		public abstract string Idfa	{ get; }
		
		/// <summary>
		/// Attempt to get the device AD_ID from the OS.
		/// (Google Android)  http://developer.android.com/google/play/ads.html
		/// </summary>
		public abstract string Adid	{ get; }
		
		/// <summary>
		/// Attempt to get the device ANDROID_ID from the OS
		/// (Google Android) http://developer.android.com/reference/android/provider/Settings.Secure.html#ANDROID_ID
		/// </summary>
		public abstract string Asid	{ get; }
		
		/// <summary>
		/// Attempt to get the unique MAC address from the OS
		/// </summary>
		public abstract string MacAddress { get; }
		
		/// <summary>
		/// Name of the OS, i.e. iOS or Android
		/// </summary>
		public abstract string OSName { get; }
		
		/// <summary>
		/// Attempt to get the unique locale code from the OS
		/// </summary>
		public abstract string LocaleCode { get; }
		
		/// <summary>
		/// Attempt to get the unique language code from the OS
		/// </summary>
		public abstract string LanguageCode { get; }
		
		/// <summary>
		/// Determines if the device is considered low-end based on the capatibily of the device
		/// </summary>
		/// <value>
		/// <c>true</c> if the device's hardware is considered low-end; otherwise, <c>false</c>.
		/// </value>
		public abstract bool IsLowEndDevice { get; }
		
		/// <summary>
		/// Attempt to get the operating system version
		/// </summary>
		public string OSVersion
		{
			get {
				// Returns the last space-separated token, e.g. "Foo 1.2" gives "1.2". Split always
				// yields at least one element, so an empty operatingSystem gives "".
				string[] splits = SystemInfo.operatingSystem.Split(new char[] { ' ' });
				if (splits.Length > 0)
					return splits[splits.Length - 1];
				return null;
			}
		}
		
		/// <summary>
		/// Get device's model if possible on this platform
		/// </summary>
		public string Model
		{
			get {
				return SystemInfo.deviceModel;
			}
		}
		
		/// <summary>
		/// Instance of the DeviceUtils singleton.
		/// Creates the Android implementation on first access
		/// </summary>
		/// <value>
		/// Creates an instance of the DeviceUtils singleton
		/// </value>
		public static DeviceUtils Instance
		{
			get {
				if (_instance == null)
				{
					// Created lazily on the first access, without locking. The constructor goes
					// through the Android Java bridge.
					_instance = new DeviceUtilsAndroid();
				}

				return _instance;
			}
		}

		public static bool PortraitOrientationEnabled()
		{
			// Portrait counts as allowed if either portrait rotation is enabled.
			return Screen.autorotateToPortraitUpsideDown || Screen.autorotateToPortrait;
		}

		public static bool LandscapeOrientationEnabled()
		{
			return Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight;
		}

		public static bool IsDeviceRawDataPortraitOrientation()
		{
			// A square screen counts as portrait.
			return Screen.width <= Screen.height;
		}

		public static bool IsDeviceRawDataLandscapeOrientation()
		{
			return Screen.width > Screen.height;
		}

		/// <summary>
		/// If only portrait rotation is enabled, the answer is true whatever the screen size. If
		/// both are enabled, the current screen size decides, e.g. 1080x1920 gives portrait.
		/// </summary>
		public static bool IsGamePortraitOrientation()
		{
			if (!PortraitOrientationEnabled())
			{
				return false;
			}

			if (!LandscapeOrientationEnabled())
			{
				return true;
			}

			return IsDeviceRawDataPortraitOrientation();
		}

		/// <summary>
		/// Mirrors IsGamePortraitOrientation. When any rotation is enabled, exactly one of the two
		/// returns true; when none is enabled, both return false.
		/// </summary>
		public static bool IsGameLandscapeOrientation()
		{
			if (!LandscapeOrientationEnabled())
			{
				return false;
			}

			if (!PortraitOrientationEnabled())
			{
				return true;
			}

			return IsDeviceRawDataLandscapeOrientation();
		}
	}
}
