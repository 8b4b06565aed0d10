// The game server stand-in: fills the game's message objects from the plain data file, member by member (fields of
// any visibility, or properties), as the real server would fill them from its database; an object naming "$type" is
// built as that class of the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace GameServer
{
	static class JsonBinder
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static object Read(JsonElement json, Type type, object existing = null)
		{
			if (json.ValueKind == JsonValueKind.Null) return null;
			Type underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null) type = underlying;
			if (type == typeof(string)) return json.GetString();
			if (type == typeof(bool)) return json.GetBoolean();
			if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
			if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(json.GetRawText().Trim('"'), type, CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				object[] items = json.EnumerateArray().Select(e => Read(e, type.GetElementType())).ToArray();
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				Type[] args = type.GetGenericArguments();
				var dictionary = (IDictionary)(existing ?? Activator.CreateInstance(type));
				foreach (JsonProperty p in json.EnumerateObject())
				{
					object key = args[0] == typeof(string) ? p.Name : args[0].IsEnum ? Enum.Parse(args[0], p.Name) : Convert.ChangeType(p.Name, args[0], CultureInfo.InvariantCulture);
					dictionary[key] = Read(p.Value, args[1]);
				}
				return dictionary;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement e in json.EnumerateArray()) list.Add(Read(e, type.GetGenericArguments()[0]));
				return list;
			}
			// An object-valued member (e.g. a ProtobufDictionary<int, object> value) names its class: "$type": "Full.Type.Name".
			JsonElement named;
			if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty("$type", out named))
			{
				type = typeof(Belsavel.Core.API.ResponseMessage).Assembly.GetType(named.GetString());
				if (type == null) throw new InvalidOperationException("ServerData.json names an unknown $type " + named.GetString());
				existing = null;
			}
			object target = existing ?? Activator.CreateInstance(type, true);
			foreach (JsonProperty p in json.EnumerateObject()) if (p.Name != "$type") Assign(target, p.Name, p.Value);
			return target;
		}

		static void Assign(object target, string name, JsonElement json)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					field.SetValue(target, Read(json, field.FieldType, json.ValueKind == JsonValueKind.Object ? field.GetValue(target) : null));
					return;
				}
				PropertyInfo property = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (property == null) continue;
				object current = property.GetValue(target);
				if (property.SetMethod != null) property.SetValue(target, Read(json, property.PropertyType, json.ValueKind == JsonValueKind.Object ? current : null));
				else if (current != null && json.ValueKind == JsonValueKind.Object) Read(json, property.PropertyType, current);
				else throw new MissingMemberException(target.GetType().FullName, name + " (read-only)");
				return;
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}
	}
}
