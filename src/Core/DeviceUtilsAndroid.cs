using UnityEngine;
using Belsavel.Core.Initialization;

namespace Belsavel.Core
{
	/// <summary>
	/// OS-specific DeviceUtils class
	/// </summary>
	public class DeviceUtilsAndroid : DeviceUtils
	{
		/// <summary>
		/// Java library exposing useful functions
		/// </summary>
		private AndroidJavaObject _s8AndroidUtils;

		public DeviceUtilsAndroid()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// Binds the Java helper to the current Unity activity.
			_s8AndroidUtils = new AndroidJavaObject("com.belsavel.S8DeviceUtils", currentActivity);
		}
		
		/// <returns>
		/// null (Android does not provide this)
		/// </returns>	
		public override string Idfv
		{
			// Always null on this platform.
			get { return null; }
		}
		
		/// <returns>
		/// null (Android does not provide this)
		/// </returns>
		public override string Idfa
		{
			get { return null; }
		}
		
		/// <returns>
		/// The AD_ID for the Android OS
		/// </returns>		
		public override string Adid
		{
			get {
				// A non-empty CustomDeviceIdentifier replaces both Adid and Asid with the same
				// value.
				if (string.IsNullOrEmpty(AppConfig.Instance.CustomDeviceIdentifier))
					return _s8AndroidUtils.Call<string>("getADID");
				else
					return AppConfig.Instance.CustomDeviceIdentifier;
			}
		}
		
		/// <returns>
		/// The Android ID
		/// </returns>	
		public override string Asid
		{
			get {
				if (string.IsNullOrEmpty(AppConfig.Instance.CustomDeviceIdentifier))
					return _s8AndroidUtils.Call<string>("getASID");
				else
					return AppConfig.Instance.CustomDeviceIdentifier;
			}
		}
		
		/// <returns>
		/// null (Android does not provide this)
		/// </returns>
		public override string MacAddress
		{
			get { return null; }
		}
		
		/// <returns>
		/// Always return the Android OS
		/// </returns>
		public override string OSName
		{
			get { return "Android"; }
		}
		
		/// <returns>
		/// The current locale of the Android device.  Returns the
		/// Android.Locale.Default.Country string using the Android Java Bridge.
		/// </returns>
		public override string LocaleCode
		{
			get {
				// Comes straight from the Java helper, with no debug override, unlike
				// LanguageCode.
				return _s8AndroidUtils.Call<string>("getLocaleCode");
			}
		}
		
		/// <returns>
		/// The language of the user's Android device.  Returns the
		/// Android.Locale.Default.Language string using the Android Java Bridge.
		/// </returns>
		public override string LanguageCode
		{
			get {
				string lang = _s8AndroidUtils.Call<string>("getLanguageCode");
				// The Java call runs even when the override is used. In debug builds the language
				// saved by DebugActions wins over the device language.
				if (Debug.isDebugBuild && PlayerPrefs.HasKey("DebugLanguage")) {
					return PlayerPrefs.GetString("DebugLanguage");
				} else
				{
					return lang;
				}
			}
		}
		
		/// <returns>
		/// <c>true</c> if the device's hardware is considered low-end; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsLowEndDevice
		{
			get {
				// Always false; no hardware check is made.
				return false;
			}
		}
	}
}
