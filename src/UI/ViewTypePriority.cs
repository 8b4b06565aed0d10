using System;
using System.Collections.Generic;
using System.Reflection;
using Belsavel.UI;
using Belsavel.DisplayNotice;
using Belsavel.Game;

namespace Belsavel.UI
{
	/// <summary>
	/// Adds support for prioritizing different view types.
	/// Common contexts are defined by shared code, but apps can provider their own priorities.
	/// </summary>
	public static class ViewTypePriority
	{
		static Dictionary<Type, int>	_appPriorities = new Dictionary<Type, int> {
			{ typeof(LevelUpViewController), 1 },
			{ typeof(QuestIntroViewController), 2 }
		};
		static Dictionary<Type, int>	_sharedPriorities = new Dictionary<Type, int> {
			{ typeof(INoticeViewController), 0 },
		};
		
		/// <summary>
		/// Field initializers run before this body, so every private static Dictionary&lt;Type,
		/// int&gt; found by reflection is already filled when it is merged into _sharedPriorities.
		/// An app entry overwrites a shared one with the same key.
		/// </summary>
		static ViewTypePriority()
		{
			FieldInfo[]	fields = typeof(ViewTypePriority).GetFields(BindingFlags.NonPublic | BindingFlags.Static);
			foreach (FieldInfo field in fields)
			{
				if (field.FieldType == typeof(Dictionary<Type, int>))
				{
					Dictionary<Type, int>	priorities = (Dictionary<Type, int>)field.GetValue(null);
					if (priorities != _sharedPriorities)
					{
						foreach (KeyValuePair<Type, int> priority in priorities)
						{
							_sharedPriorities[priority.Key] = priority.Value;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the priority of the specified view type.
		/// View types are recursively tested against the dictionaries of default priorities;
		/// if a type is not found in the list, its base type goes through the same test unitl
		/// a value is found.
		/// </summary>
		public static int GetPriority(Type type)
		{
			// Each level is checked in order: the exact type, then any implemented interface, then
			// the base type.
			while (type != null)
			{
				if (_sharedPriorities.ContainsKey(type))
				{
					return _sharedPriorities[type];
				}
				// GetInterfaces returns no fixed order, so with two registered interfaces either
				// one may win.
				Type[]	interfaces = type.GetInterfaces();
				foreach (Type intf in interfaces)
				{
					if (_sharedPriorities.ContainsKey(intf))
					{
						return _sharedPriorities[intf];
					}
				}
				
				type = type.BaseType;
			}
			return int.MaxValue;
		}
	}
}
