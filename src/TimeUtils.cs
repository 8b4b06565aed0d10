using UnityEngine;

/// <summary>
/// The game clock in whole seconds, kept in step with the server's clock, and the time texts.
/// </summary>
public static class TimeUtils
{
	/// <summary>
	/// Seconds to add to the local clock (Time.realtimeSinceStartup, the clock the request start
	/// and end times are taken on) to get the server's clock. Set from each login or sync
	/// response that carries the user info.
	/// </summary>
	public static double timeSkew;

	/// <summary>
	/// The server's current time in whole seconds, the unit of every start time and maturity.
	/// </summary>
	public static long Now
	{
		get { return (long)(Time.realtimeSinceStartup + timeSkew); }
	}

	/// <summary>
	/// Hours, minutes and seconds as "HH:MM:SS", for example 3725 gives "01:02:05". Negative
	/// values show as "00:00:00".
	/// </summary>
	public static string FormatInHMS(int seconds)
	{
		seconds = Mathf.Max(0, seconds);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>
	/// The two largest units, dropping a zero second unit: 45 gives "45s", 90 gives "1m 30s",
	/// 7200 gives "2h", 93600 gives "1d 2h". Negative values show as "0s".
	/// </summary>
	public static string FormatShortTimeString(int seconds)
	{
		seconds = Mathf.Max(0, seconds);
		int days = seconds / 86400;
		int hours = seconds / 3600 % 24;
		int minutes = seconds / 60 % 60;
		int secs = seconds % 60;

		if (days > 0)
		{
			return JoinUnits(days, "d", hours, "h");
		}
		if (hours > 0)
		{
			return JoinUnits(hours, "h", minutes, "m");
		}
		if (minutes > 0)
		{
			return JoinUnits(minutes, "m", secs, "s");
		}
		return secs + "s";
	}

	private static string JoinUnits(int major, string majorUnit, int minor, string minorUnit)
	{
		if (minor == 0)
		{
			return major + majorUnit;
		}
		return major + majorUnit + " " + minor + minorUnit;
	}
}
