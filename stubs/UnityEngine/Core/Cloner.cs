// Unity engine stand-in: Instantiate's deep copy of a hierarchy, copying the fields the engine serializes and remapping references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceRoot == null)
			{
				// In this stub, objects not under a GameObject get a shallow MemberwiseClone, so
				// every field, serialized or not, is copied and reference fields are shared with
				// the original. Unity instead copies only the serialized fields into a new
				// instance.
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy._instanceId = Object.NextInstanceId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			EngineLoop.BeginDefer();
			try
			{
				GameObject root = CreateShell(sourceRoot, map);
				foreach (KeyValuePair<object, object> pair in map.ToArray())
				{
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				}
				root.name = sourceRoot.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, false);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
				return (Object)map[original];
			}
			finally
			{
				EngineLoop.EndDefer();
			}
		}

		static GameObject CreateShell(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, source.transform.GetType(), Type.EmptyTypes);
			go._activeSelf = source._activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.ComponentList)
			{
				if (c is Transform || c._destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy._gameObject = go;
				go.ComponentList.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.Children)
			{
				GameObject childCopy = CreateShell(child.gameObject, map);
				childCopy.transform.SetParent(go.transform, false);
			}
			foreach (Component c in go.ComponentList)
			{
				if (!(c is Transform)) EngineLoop.ComponentAdded(c);
			}
			return go;
		}

		/// <summary>The fields the engine keeps for a type: all of the engine's own components' state, the serialized fields of scripts.</summary>
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			bool engineType = type.Assembly == typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (t == typeof(Behaviour) || (engineType && t.Assembly == typeof(Object).Assembly)) yield return f;
					else if ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
			}
			if (typeof(MonoBehaviour).IsAssignableFrom(type)) yield return typeof(Behaviour).GetField("_enabled", Fields);
		}

		/// <summary>As the engine's serializer does for a new script: null fields of serializable classes, lists and arrays get empty values.</summary>
		public static void FillSerializedDefaults(object target)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(target, Activator.CreateInstance(t));
			}
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			var receiver = source as ISerializationCallbackReceiver;
			if (receiver != null) receiver.OnBeforeSerialize();
			foreach (FieldInfo f in SerializedFields(source.GetType()))
			{
				if (f.DeclaringType == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion)) continue;
				object value;
				if (TryCopy(f.GetValue(source), f.FieldType, map, out value)) f.SetValue(target, value);
			}
			receiver = target as ISerializationCallbackReceiver;
			if (receiver != null) receiver.OnAfterDeserialize();
		}

		static bool TryCopy(object value, Type declared, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null) return true;
			Type type = value.GetType();
			object mapped;
			if (value is Object) { if (map.TryGetValue(value, out mapped)) copy = mapped; return true; }
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return true;
			if (typeof(Delegate).IsAssignableFrom(type)) return false;
			if (type.IsArray)
			{
				var source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					if (TryCopy(source.GetValue(i), type.GetElementType(), map, out element)) array.SetValue(element, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					if (TryCopy(item, type.GetGenericArguments()[0], map, out element)) list.Add(element);
				}
				copy = list;
				return true;
			}
			if (!type.IsSerializable || type.Namespace != null && type.Namespace.StartsWith("System")) return false;
			object instance = Activator.CreateInstance(type, true);
			CopyFields(value, instance, map);
			copy = instance;
			return true;
		}
	}
}
