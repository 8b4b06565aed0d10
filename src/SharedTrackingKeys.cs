/*
 * Holds string keys shared by the tracking code.
 */
using Belsavel.Core;

public static class SharedTrackingKeys{
	public static string kStartupTrackingKey = "STARTUP";
}
