// Unity engine stand-in: reads a prefab's plain definition file (Resources/NAME.prefab) into an inactive template hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// A definition is a list of lines: "object PATH [inactive] [ui]" makes an object (the first is the root, a path is
	/// "Root/Child/..."; "ui" gives it a RectTransform); "component TYPE" adds a component to the last object; "FIELD = VALUE" sets a field of the last
	/// component (FIELD may be "a.b" or "list[0].c"); "FIELD += VALUE" appends to a list or array. A VALUE is text, a number,
	/// an enum name, "x,y[,z]" for vectors, "r,g,b,a" for colours, "@PATH" for an object of the prefab (or its component
	/// of the field's type), "res:NAME" for another resource. "EVENT += @PATH:TYPE.METHOD" adds a persistent listener to a
	/// UnityEvent field or property of the component (onClick, onValueChanged, ...): the method of that name of the component
	/// TYPE (full or short name) on the object PATH, taking no argument or the event's arguments; Instantiate keeps it,
	/// pointed at the clone's component. "#" starts a comment line.
	/// </summary>
	internal static class PrefabDefinition
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, GameObject> _loaded = new Dictionary<string, GameObject>();

		public static GameObject Load(string file)
		{
			GameObject prefab;
			if (_loaded.TryGetValue(file, out prefab) && prefab != null) return prefab;
			var objects = new Dictionary<string, GameObject>();
			var deferred = new List<Action>();
			GameObject current = null;
			object component = null;
			int lineNumber = 0;
			foreach (string raw in File.ReadAllLines(file))
			{
				lineNumber++;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				try
				{
					if (line.StartsWith("object "))
					{
						string[] words = line.Substring(7).Trim().Split(' ');
						string path = words[0];
						int slash = path.LastIndexOf('/');
						string name = slash < 0 ? path : path.Substring(slash + 1);
						current = words.Contains("ui") ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
						if (prefab == null) { prefab = current; prefab._isPrefab = true; }
						else current.transform.SetParent(objects[path.Substring(0, slash)].transform, false);
						if (words.Contains("inactive")) current._activeSelf = false;
						objects[path] = current;
						component = current.transform;
					}
					else if (line.StartsWith("component "))
					{
						Type type = FindType(line.Substring(10).Trim());
						component = current.GetComponent(type) ?? current.AddComponent(type);
					}
					else
					{
						bool append = line.Contains("+=");
						int op = line.IndexOf(append ? "+=" : "=");
						string field = line.Substring(0, op).Trim();
						string value = line.Substring(op + (append ? 2 : 1)).Trim();
						object target = component;
						int at = lineNumber;
						deferred.Add(() =>
						{
							try { Assign(target, field, value, append, objects); }
							catch (Exception e) { throw new FormatException(file + ":" + at + ": " + e.Message, e); }
						});
					}
				}
				catch (Exception e)
				{
					throw new FormatException(file + ":" + lineNumber + ": " + e.Message, e);
				}
			}
			foreach (Action assign in deferred) assign();
			_loaded[file] = prefab;
			return prefab;
		}

		internal static void Forget() { _loaded.Clear(); }

		/// <summary>Applies one "FIELD = VALUE" or "FIELD += VALUE" line to an object outside a prefab (an animator state's behaviour).</summary>
		internal static void AssignLine(object target, string line)
		{
			bool append = line.Contains("+=");
			int op = line.IndexOf(append ? "+=" : "=");
			Assign(target, line.Substring(0, op).Trim(), line.Substring(op + (append ? 2 : 1)).Trim(), append, new Dictionary<string, GameObject>());
		}

		public static Type FindType(string name)
		{
			Type[] all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } }).ToArray();
			Type found = all.FirstOrDefault(t => t.FullName == name) ?? all.SingleOrDefault(t => t.Name == name);
			if (found == null) throw new TypeLoadException("No type named " + name);
			return found;
		}

		static void Assign(object target, string path, string text, bool append, Dictionary<string, GameObject> objects)
		{
			string[] parts = path.Split('.');
			for (int i = 0; i < parts.Length; i++)
			{
				string name = parts[i];
				int index = -1;
				if (name.EndsWith("]"))
				{
					index = int.Parse(name.Substring(name.IndexOf('[') + 1).TrimEnd(']'));
					name = name.Substring(0, name.IndexOf('['));
				}
				MemberInfo member = FindMember(target.GetType(), name);
				Type type = MemberType(member);
				bool last = i == parts.Length - 1;
				if (index < 0 && !(last && append))
				{
					if (last) { SetValue(member, target, Parse(text, type, objects)); return; }
					object inner = GetValue(member, target) ?? Activator.CreateInstance(type, true);
					SetValue(member, target, inner);
					target = inner;
					continue;
				}
				if (last && typeof(UnityEventBase).IsAssignableFrom(type))
				{
					var unityEvent = (UnityEventBase)(GetValue(member, target) ?? Activator.CreateInstance(type, true));
					SetValue(member, target, unityEvent);
					AddPersistentCall(unityEvent, text, objects);
					return;
				}
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var list = new ArrayList((ICollection)GetValue(member, target) ?? new object[0]);
				if (index < 0) index = list.Count;
				while (list.Count <= index) list.Add(element.IsValueType ? Activator.CreateInstance(element) : (last ? null : Activator.CreateInstance(element, true)));
				if (last) list[index] = Parse(text, element, objects);
				object item = list[index];
				if (type.IsArray) SetValue(member, target, list.ToArray(element));
				else
				{
					var typed = (IList)Activator.CreateInstance(type);
					foreach (object o in list) typed.Add(o);
					SetValue(member, target, typed);
				}
				if (last) return;
				target = item;
			}
		}

		/// <summary>Adds the listener "@PATH:TYPE.METHOD" to the event.</summary>
		static void AddPersistentCall(UnityEventBase unityEvent, string text, Dictionary<string, GameObject> objects)
		{
			int colon = text.LastIndexOf(':');
			string handler = text.Substring(colon + 1);
			int dot = handler.LastIndexOf('.');
			GameObject go = objects[text.Substring(0, colon).TrimStart('@')];
			Type type = FindType(handler.Substring(0, dot));
			Component component = go.GetComponent(type);
			if (component == null) throw new ArgumentException(go.name + " has no " + type.FullName);
			unityEvent.AddPersistentCall(component, handler.Substring(dot + 1));
		}

		static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, Members | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (m != null) return m;
			}
			throw new MissingMemberException(type.FullName, name);
		}

		static Type MemberType(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType; }

		static object GetValue(MemberInfo m, object target) { return m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target, null); }

		static void SetValue(MemberInfo m, object target, object value)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value, null);
		}

		static object Parse(string text, Type type, Dictionary<string, GameObject> objects)
		{
			if (text == "null") return null;
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (text.StartsWith("res:")) return Resources.Load(text.Substring(4), type);
				GameObject go = objects[text.TrimStart('@')];
				return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
			}
			if (type == typeof(string)) return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
			if (type.IsEnum) return Enum.Parse(type, text);
			float[] n = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)
				? text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
			if (type == typeof(Type)) return FindType(text);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
