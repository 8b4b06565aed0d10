using UnityEngine;
using Belsavel.Core.AppConstants;

namespace Belsavel.Core
{
	/// <summary>
	/// Singleton storing debug parameters used for debugging and testing.
	/// Debug properties can be changed in the inspector when the game is running.
	/// </summary>
	public class DebugSettings : Singleton<DebugSettings> 
	{
		/// <summary>
		/// Sets the time scale used to slow down or speed up everything.
		/// </summary>
		[Range(0f, 100f)]
		public float timescale = 1f;
				
		/// <summary>
		/// Whether or not debug logging is enabled
		/// </summary>
		public bool loggingEnabled = true;
		
		void Awake()
		{
			if (!Debug.isDebugBuild)
			{
				// Only this component is destroyed, not the GameObject. The return keeps
				// DebugActions from being added.
				Destroy(this);
				return;
			}
			gameObject.GetOrAddComponent<DebugActions>();
		}
		
		private void Update()
		{
			// This is reapplied every frame, so any other change to Time.timeScale is overwritten
			// while this component is alive.
			Time.timeScale = timescale;
			S8Debug.loggingEnabled = loggingEnabled;
		}
	}
}
