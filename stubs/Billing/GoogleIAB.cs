// Google Play billing plug-in stand-in: GoogleIAB, the plug-in's calls to set billing up.
using UnityEngine;

/// <summary>
/// Sets billing up. The stand-in's store checks no signatures and signs nothing, so the app's public
/// key is taken and not used. With logging on, the stand-in's store writes what it answers to the log.
/// </summary>
public static class GoogleIAB
{
	static bool _logging;

	public static void enableLogging(bool shouldEnable)
	{
		_logging = shouldEnable;
	}

	public static void init(string publicKey)
	{
		Log("billing set up");
	}

	internal static void Log(string message)
	{
		if (_logging) Debug.Log("GoogleIAB: " + message);
	}
}
