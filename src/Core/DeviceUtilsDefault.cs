using Belsavel.Core.Initialization;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Default methods when no device is specified
	/// </summary>
	public class DeviceUtilsDefault : DeviceUtils
	{
		/// <returns>
		/// AppConfig.CustomDeviceIdentifier, if any... if not,
		/// return SystemInfo.deviceUniqueIdentifier
		/// </returns>
		public override string Idfv
		{
			get
			{
				// Idfv, Idfa, Adid, Asid and MacAddress all return this same value: the custom
				// identifier if set, otherwise deviceUniqueIdentifier.
				if (string.IsNullOrEmpty(AppConfig.Instance.CustomDeviceIdentifier))
					return SystemInfo.deviceUniqueIdentifier;
				else
					return AppConfig.Instance.CustomDeviceIdentifier;
			}
		}
		
		/// <returns>
		/// AppConfig.CustomDeviceIdentifier, if any... if not,
		/// return SystemInfo.deviceUniqueIdentifier
		/// </returns>
		public override string Idfa
		{
			get
			{
				if (string.IsNullOrEmpty(AppConfig.Instance.CustomDeviceIdentifier))
					return SystemInfo.deviceUniqueIdentifier;
				else
					return AppConfig.Instance.CustomDeviceIdentifier;
			}
		}
		
		/// <returns>
		/// AppConfig.CustomDeviceIdentifier, if any... if not,
		/// return SystemInfo.deviceUniqueIdentifier
		/// </returns>
		public override string Adid
		{
			get
			{
				if (string.IsNullOrEmpty(AppConfig.Instance.CustomDeviceIdentifier))
					return SystemInfo.deviceUniqueIdentifier;
				else
					return AppConfig.Instance.CustomDeviceIdentifier;
			}
		}
		
		/// <returns>
		/// AppConfig.CustomDeviceIdentifier, if any... if not,
		/// return SystemInfo.deviceUniqueIdentifier
		/// </returns>
		public override string Asid
		{
			get
			{
				if (string.IsNullOrEmpty(AppConfig.Instance.CustomDeviceIdentifier))
					return SystemInfo.deviceUniqueIdentifier;
				else
					return AppConfig.Instance.CustomDeviceIdentifier;
			}
		}
		
		/// <returns>
		/// AppConfig.CustomDeviceIdentifier, if any... if not,
		/// return SystemInfo.deviceUniqueIdentifier
		/// </returns>
		public override string MacAddress
		{
			get
			{
				if (string.IsNullOrEmpty(AppConfig.Instance.CustomDeviceIdentifier))
					return SystemInfo.deviceUniqueIdentifier;
				else
					return AppConfig.Instance.CustomDeviceIdentifier;
			}
		}
		
		/// <returns>
		/// "Android"
		/// </returns>
		public override string OSName
		{
			get
			{
				// Reports "Android", the same value DeviceUtilsAndroid returns.
				return "Android";
			}
		}
	
		/// <returns>
		/// <c>true</c> if the device's hardware is considered low-end; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsLowEndDevice
		{			
			get {
				return false;
			}
		}
		
		public override string LocaleCode
		{
			get
			{
				// This is a SystemLanguage enum name such as "English", not a country code like
				// the Android version returns.
				return Application.systemLanguage.ToString();
			}
		}

		public override string LanguageCode
		{
			get
			{
				// Also a SystemLanguage enum name. In debug builds a saved DebugLanguage takes
				// precedence.
				string lang = Application.systemLanguage.ToString();
				if (Debug.isDebugBuild && PlayerPrefs.HasKey("DebugLanguage")) {
					return PlayerPrefs.GetString("DebugLanguage");
				} else
				{
					return lang;
				}
			}
		}
	}
}
