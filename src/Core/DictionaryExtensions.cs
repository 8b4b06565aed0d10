using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Look-up with a default, add-or-replace, and copying to and from parallel key and value
	/// arrays (the form the dictionaries are serialized in).
	/// </summary>
	public static class DictionaryExtensions
	{
		/// <summary>
		/// The value stored under key, or default(TValue) (null, 0, ...) when there is none.
		/// </summary>
		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
		{
			TValue value;
			dictionary.TryGetValue(key, out value);
			return value;
		}

		/// <summary>
		/// Adds the entry, or replaces the value when the key is already there.
		/// </summary>
		public static void Update<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			dictionary[key] = value;
		}

		public static void Update<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, KeyValuePair<TKey, TValue> entry)
		{
			dictionary[entry.Key] = entry.Value;
		}

		/// <summary>
		/// Writes the entries into two new parallel arrays: values[i] belongs to keys[i].
		/// </summary>
		public static void CopyTo<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, out TKey[] keys, out TValue[] values)
		{
			keys = new TKey[dictionary.Count];
			values = new TValue[dictionary.Count];
			int i = 0;
			foreach (KeyValuePair<TKey, TValue> entry in dictionary)
			{
				keys[i] = entry.Key;
				values[i] = entry.Value;
				i++;
			}
		}

		/// <summary>
		/// Adds or replaces keys[i] with values[i] for each key. Null arrays (nothing was
		/// serialized) add nothing; existing entries are kept.
		/// </summary>
		public static void CopyFrom<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey[] keys, TValue[] values)
		{
			if (keys == null || values == null)
			{
				return;
			}
			for (int i = 0; i < keys.Length; i++)
			{
				dictionary[keys[i]] = values[i];
			}
		}
	}
}
