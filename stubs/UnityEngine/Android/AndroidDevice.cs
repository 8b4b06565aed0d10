// Unity engine stand-in: the Android device behind the Java bridge - the Unity activity and the game's plug-ins com.belsavel.S8DeviceUtils and com.belsavel.S8DeviceNotifications.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Answers the Java classes, constructors, methods and static fields the game reaches through
	/// <see cref="AndroidJavaObject"/>: UnityPlayer.currentActivity; S8DeviceUtils(Activity) getADID, getASID,
	/// getLocaleCode, getLanguageCode; S8DeviceNotifications(Activity) getNotificationToken(String),
	/// removeNotificationToken, scheduleNotification(int id, int seconds, String header, String message),
	/// cancelNotification(int id), cancelAllRemoteNotification. Any other class, member or signature throws
	/// <see cref="AndroidJavaException"/> (ClassNotFoundException, NoSuchMethodError, NoSuchFieldError) as the real
	/// bridge does. The host or a test may set the device's answers and read the scheduled notifications.
	/// </summary>
	public static class AndroidDevice
	{
		const string kUnityPlayer = "com.unity3d.player.UnityPlayer";
		const string kActivity = "com.unity3d.player.UnityPlayerActivity";
		const string kDeviceUtils = "com.belsavel.S8DeviceUtils";
		const string kDeviceNotifications = "com.belsavel.S8DeviceNotifications";

		static readonly string[] kClasses = { kUnityPlayer, kActivity, kDeviceUtils, kDeviceNotifications };

		/// <summary>The advertising id (getADID).</summary>
		public static string AdvertisingId { get; set; } = "00000000-0000-4000-8000-000000000001";

		/// <summary>The ANDROID_ID (getASID).</summary>
		public static string AndroidId { get; set; } = "0123456789abcdef";

		/// <summary>The default locale's country (getLocaleCode).</summary>
		public static string Country { get; set; } = "US";

		/// <summary>The default locale's language (getLanguageCode).</summary>
		public static string Language { get; set; } = "en";

		/// <summary>The push token; made by getNotificationToken from the project id, cleared by removeNotificationToken.</summary>
		public static string NotificationToken { get; set; }

		/// <summary>The local notifications scheduled and not cancelled, oldest first.</summary>
		public static readonly List<AndroidScheduledNotification> ScheduledNotifications = new List<AndroidScheduledNotification>();

		internal static void FindClass(string className)
		{
			if (!kClasses.Contains(className)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		internal static void Construct(string className, object[] args)
		{
			FindClass(className);
			if (className == kDeviceUtils || className == kDeviceNotifications)
			{
				Expect(className, "<init>", typeof(void), typeof(void), args, kActivity);
				return;
			}
			throw NoSuchMethod(className, "<init>", args);
		}

		internal static object GetStatic(string className, string fieldName, Type type)
		{
			if (className == kUnityPlayer && fieldName == "currentActivity" && type == typeof(AndroidJavaObject))
			{
				return new AndroidJavaObject(kActivity, true);
			}
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class " + className);
		}

		internal static object Call(string className, string methodName, Type returnType, object[] args)
		{
			switch (className + "." + methodName)
			{
				case kDeviceUtils + ".getADID":
					Expect(className, methodName, returnType, typeof(string), args);
					return AdvertisingId;
				case kDeviceUtils + ".getASID":
					Expect(className, methodName, returnType, typeof(string), args);
					return AndroidId;
				case kDeviceUtils + ".getLocaleCode":
					Expect(className, methodName, returnType, typeof(string), args);
					return Country;
				case kDeviceUtils + ".getLanguageCode":
					Expect(className, methodName, returnType, typeof(string), args);
					return Language;
				case kDeviceNotifications + ".getNotificationToken":
					Expect(className, methodName, returnType, typeof(string), args, typeof(string));
					if (NotificationToken == null && !string.IsNullOrEmpty((string)args[0])) NotificationToken = "token:" + args[0];
					return NotificationToken;
				case kDeviceNotifications + ".removeNotificationToken":
					Expect(className, methodName, returnType, typeof(void), args);
					NotificationToken = null;
					return null;
				case kDeviceNotifications + ".scheduleNotification":
					Expect(className, methodName, returnType, typeof(void), args, typeof(int), typeof(int), typeof(string), typeof(string));
					ScheduledNotifications.RemoveAll(n => n.Id == (int)args[0]);
					ScheduledNotifications.Add(new AndroidScheduledNotification { Id = (int)args[0], Seconds = (int)args[1], Header = (string)args[2], Message = (string)args[3] });
					Debug.Log("Device: notification " + args[0] + " scheduled in " + args[1] + " s: " + args[3]);
					return null;
				case kDeviceNotifications + ".cancelNotification":
					Expect(className, methodName, returnType, typeof(void), args, typeof(int));
					ScheduledNotifications.RemoveAll(n => n.Id == (int)args[0]);
					return null;
				case kDeviceNotifications + ".cancelAllRemoteNotification":
					// Clears the notifications shown in the tray; the stand-in shows none, and scheduled ones stay.
					Expect(className, methodName, returnType, typeof(void), args);
					return null;
			}
			throw NoSuchMethod(className, methodName, args);
		}

		/// <summary>Checks the call against the Java signature: return type, then each parameter (a Type, or the class name of a Java object).</summary>
		static void Expect(string className, string methodName, Type returnType, Type javaReturnType, object[] args, params object[] parameters)
		{
			bool matches = returnType == javaReturnType && args.Length == parameters.Length;
			for (int i = 0; matches && i < args.Length; i++)
			{
				var javaClass = parameters[i] as string;
				var javaObject = args[i] as AndroidJavaObject;
				matches = javaClass != null
					? args[i] == null || (javaObject != null && javaObject.ClassName == javaClass)
					: (args[i] == null ? !((Type)parameters[i]).IsValueType : args[i].GetType() == (Type)parameters[i]);
			}
			if (!matches) throw NoSuchMethod(className, methodName, args);
		}

		static AndroidJavaException NoSuchMethod(string className, string methodName, object[] args)
		{
			string types = string.Join(", ", args.Select(a => a == null ? "null" : a is AndroidJavaObject ? ((AndroidJavaObject)a).ClassName : a.GetType().Name));
			return new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "' taking (" + types + ") in class " + className);
		}
	}
}
