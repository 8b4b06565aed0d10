namespace Belsavel.Core
{
	/// <summary>
	/// Switches for the game's debug output.
	/// </summary>
	public static class S8Debug
	{
		/// <summary>
		/// Whether debug logging is on; DebugSettings copies its inspector value here every frame.
		/// </summary>
		public static bool loggingEnabled = true;
	}
}
