// Unity engine stand-in: calls a script's message methods (Awake, Update, SendMessage targets ...) by name, private ones included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class MessageInvoker
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, MethodInfo> _cache = new Dictionary<string, MethodInfo>();

		/// <summary>The most derived method of that name taking no argument or one, or null.</summary>
		public static MethodInfo Find(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo found;
			if (_cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int count = m.GetParameters().Length;
					if (count == (withArgument ? 1 : 0)) { found = m; break; }
					if (found == null && count <= 1) found = m;
				}
			}
			_cache[key] = found;
			return found;
		}

		/// <summary>Calls the named method if the target has it; tells whether it had.</summary>
		public static bool Invoke(object target, string name, object argument)
		{
			MethodInfo m = Find(target.GetType(), name, argument != null);
			if (m == null) return false;
			Call(target, m, argument);
			return true;
		}

		public static object Call(object target, string name, object argument)
		{
			MethodInfo m = Find(target.GetType(), name, argument != null);
			return m == null ? null : Call(target, m, argument);
		}

		static object Call(object target, MethodInfo m, object argument)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
