// Unity engine stand-in: Debug, the log (written to standard error).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>The stand-in is always a development build.</summary>
		public static bool isDebugBuild { get { return true; } }

		/// <summary>Hears every line logged (the host or a test may listen).</summary>
		public static event Action<LogType, string> LogReceived;

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine("[" + type + "] " + text);
			LogReceived?.Invoke(type, text);
		}

		public static void Log(object message) { Write(LogType.Log, message); }

		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }

		public static void LogWarning(object message) { Write(LogType.Warning, message); }

		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }

		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }

		public static void LogError(object message) { Write(LogType.Error, message); }

		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

		public static void DebugBreak() { }
	}

	/// <summary>The kind of a log line.</summary>
	public enum LogType { Error, Assert, Warning, Log, Exception }
}
