using UnityEngine;
using UnityEngine.UI;
using System;
using Belsavel.Core.AppConstants;
using Belsavel.Core.Initialization;
using Belsavel.UI;

namespace Belsavel.Core
{
	/// <summary>
	/// Information about the app's build
	/// </summary>
	public class DebugBuildInfo : MonoBehaviour
	{
		/// <summary>
		/// Label to display build information
		/// </summary>
		[SerializeField]
		private Text _buildInfoLabel = null;
		
		/// <summary>
		/// Label to display fps information
		/// </summary>
		[SerializeField]
		private Text _fpsInfoLabel = null;
		
		/// <summary>
		/// Added in Awake if the object has none, and only in debug builds.
		/// </summary>
		private Belsavel.UI.FPSCounter _fpsCounter = null;
		
		/// <summary>
		/// Contains the information displayed by the _buildInfoLabel
		/// </summary>
		private static string _buildInfo;
		
		private void Awake()
		{
			if (!Debug.isDebugBuild)
			{
				Destroy(gameObject);
			}
			else 
			{
				_fpsCounter = gameObject.GetOrAddComponent<FPSCounter>();
			}
		}
		
		private void Start()
		{	
			// Built once at Start. The date is the day the scene started, not the build date.
			GetBuildInfo();
		}
			
		private void Update()
		{
			RefreshFpsInfo();
			// The cached string is copied into the label every frame. The text only changes when
			// GetBuildInfo runs again, and _buildInfo is static, so all instances share it.
			RefreshBuildInfo();
		}
			
		/// <summary>
		/// Retrieve the build information string from the AppConfig singleton
		/// </summary>
		public void GetBuildInfo()
		{
			// Left as "Unknown" for any environment value not listed below.
			string environment = "Unknown";
			switch (AppConfig.Instance.Environment) {
			case AppConfig.BuildEnvironment.LOCAL:
				environment = "LOCAL";
				break;
			case AppConfig.BuildEnvironment.DEV_QA:
				environment = "DEV_QA";
				break;
			case AppConfig.BuildEnvironment.WORKING_QA:
				environment = "WORKING_QA";
				break;
			case AppConfig.BuildEnvironment.STAGING_QA:
				environment = "STAGING_QA";
				break;
			case AppConfig.BuildEnvironment.EXTERNAL_QA:
				environment = "EXTERNAL_QA";
				break;
			case AppConfig.BuildEnvironment.PROD: 
				environment = "PROD";
				break;
			}

			// Produces "<id> DEV_QA <version> <MM/dd/yyyy> " on one line and "<model> <os>" on the
			// next.
			_buildInfo = UserInfo.Instance.Id.ToString() + " " + environment + " " + AppConfig.Instance.Version + " " + DateTime.Now.ToString("MM/dd/yyyy") + " \n" + SystemInfo.deviceModel  + " " + SystemInfo.operatingSystem;
		}
			
		/// <summary>
		/// Update the build label with the _buildInfo string
		/// </summary>
		public void RefreshBuildInfo()
		{
			_buildInfoLabel.text = _buildInfo;
		}
			
		/// <summary>
		/// Update the fps info label
		/// </summary>
		public void RefreshFpsInfo()
		{
			// systemMemorySize is reported in megabytes.
			_fpsInfoLabel.text = _fpsCounter.FpsInfo + " " + SystemInfo.systemMemorySize + "MB";
		}
	}
}
