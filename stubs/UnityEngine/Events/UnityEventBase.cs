// Unity engine stand-in: UnityEventBase.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	/// <summary>
	/// Keeps the persistent listeners stored with the event (the prefab's wiring) and the listeners
	/// that code adds at run time, in the order added. An invocation calls the persistent listeners
	/// first, then the run-time ones, on a copy of both lists, so listeners added or removed by a
	/// listener take effect from the next invocation. A persistent listener whose target is
	/// destroyed is skipped.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> _runtimeCalls = new List<Delegate>();
		[SerializeField] private List<PersistentCall> _persistentCalls = new List<PersistentCall>();

		protected void AddCall(Delegate call)
		{
			_runtimeCalls.Add(call);
		}

		/// <summary>
		/// Removes every entry of the same method on the same target.
		/// </summary>
		protected void RemoveCall(Delegate call)
		{
			_runtimeCalls.RemoveAll(existing => existing.Equals(call));
		}

		/// <summary>
		/// Adds a persistent listener: the method of the target with that name that takes no
		/// argument or the event's arguments.
		/// </summary>
		internal void AddPersistentCall(Object target, string methodName)
		{
			FindMethod(target.GetType(), methodName);
			_persistentCalls.Add(new PersistentCall(target, methodName));
		}

		/// <summary>
		/// The listeners to call now, in order. A persistent listener is a UnityAction when its
		/// method takes no argument, else a UnityAction of the event's argument types.
		/// </summary>
		protected Delegate[] PrepareInvoke()
		{
			var calls = new List<Delegate>();
			foreach (PersistentCall call in _persistentCalls)
			{
				if (call.Target == null) continue;
				MethodInfo method = FindMethod(call.Target.GetType(), call.MethodName);
				Type[] arguments = ArgumentTypes();
				Type delegateType = method.GetParameters().Length == 0 ? typeof(UnityAction)
					: arguments.Length == 1 ? typeof(UnityAction<>).MakeGenericType(arguments)
					: typeof(UnityAction<,>).MakeGenericType(arguments);
				calls.Add(Delegate.CreateDelegate(delegateType, call.Target, method));
			}
			calls.AddRange(_runtimeCalls);
			return calls.ToArray();
		}

		/// <summary>The void method of that name taking the event's arguments, else the one taking none.</summary>
		MethodInfo FindMethod(Type type, string name)
		{
			Type[] arguments = ArgumentTypes();
			MethodInfo withoutArguments = null;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ReturnType != typeof(void)) continue;
					Type[] parameters = m.GetParameters().Select(p => p.ParameterType).ToArray();
					if (arguments.Length > 0 && parameters.SequenceEqual(arguments)) return m;
					if (parameters.Length == 0 && withoutArguments == null) withoutArguments = m;
				}
			}
			if (withoutArguments == null) throw new MissingMethodException(type.FullName, name);
			return withoutArguments;
		}

		/// <summary>The argument types of the event's Invoke.</summary>
		Type[] ArgumentTypes()
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(UnityEvent<>) || t.GetGenericTypeDefinition() == typeof(UnityEvent<,>)))
					return t.GetGenericArguments();
			}
			return Type.EmptyTypes;
		}
	}
}
