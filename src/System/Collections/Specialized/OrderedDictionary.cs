using System.Collections.Generic;

namespace System.Collections.Specialized
{
	/// <summary>
	/// A dictionary that keeps its entries in the order they were added (or inserted), addressable
	/// by key and by position. Enumeration, Keys and Values follow that order.
	/// </summary>
	public class OrderedDictionary<TKey, TValue> : IOrderedDictionary<TKey, TValue>
	{
		private readonly List<KeyValuePair<TKey, TValue>> _entries = new List<KeyValuePair<TKey, TValue>>();
		private readonly Dictionary<TKey, TValue> _lookup = new Dictionary<TKey, TValue>();

		#region Ordered access

		/// <summary>
		/// The keys in order, as a new list.
		/// </summary>
		public List<TKey> GetOrderedKeys()
		{
			var keys = new List<TKey>(_entries.Count);
			foreach (KeyValuePair<TKey, TValue> entry in _entries)
			{
				keys.Add(entry.Key);
			}
			return keys;
		}

		/// <summary>
		/// Adds the entry at the end and returns its index. A key already present throws
		/// ArgumentException.
		/// </summary>
		public int Add(TKey key, TValue value)
		{
			_lookup.Add(key, value);
			_entries.Add(new KeyValuePair<TKey, TValue>(key, value));
			return _entries.Count - 1;
		}

		/// <summary>
		/// Inserts the entry at index (0 to Count), moving later entries up by one. A key already
		/// present throws ArgumentException.
		/// </summary>
		public void Insert(int index, TKey key, TValue value)
		{
			if (index < 0 || index > _entries.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			_lookup.Add(key, value);
			_entries.Insert(index, new KeyValuePair<TKey, TValue>(key, value));
		}

		/// <summary>
		/// The value at a position. Setting it keeps the key there.
		/// </summary>
		public TValue this[int index]
		{
			get { return _entries[index].Value; }
			set
			{
				TKey key = _entries[index].Key;
				_entries[index] = new KeyValuePair<TKey, TValue>(key, value);
				_lookup[key] = value;
			}
		}

		public void RemoveAt(int index)
		{
			TKey key = _entries[index].Key;
			_entries.RemoveAt(index);
			_lookup.Remove(key);
		}

		#endregion

		#region Keyed access

		/// <summary>
		/// Getting a missing key throws KeyNotFoundException; setting one adds it at the end, and
		/// setting a present one keeps its position.
		/// </summary>
		public TValue this[TKey key]
		{
			get { return _lookup[key]; }
			set
			{
				int index = IndexOfKey(key);
				if (index < 0)
				{
					Add(key, value);
				}
				else
				{
					this[index] = value;
				}
			}
		}

		public ICollection<TKey> Keys
		{
			get { return GetOrderedKeys(); }
		}

		public ICollection<TValue> Values
		{
			get
			{
				var values = new List<TValue>(_entries.Count);
				foreach (KeyValuePair<TKey, TValue> entry in _entries)
				{
					values.Add(entry.Value);
				}
				return values;
			}
		}

		public int Count
		{
			get { return _entries.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool ContainsKey(TKey key)
		{
			return _lookup.ContainsKey(key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return _lookup.TryGetValue(key, out value);
		}

		public bool Remove(TKey key)
		{
			int index = IndexOfKey(key);
			if (index < 0)
			{
				return false;
			}
			RemoveAt(index);
			return true;
		}

		public void Clear()
		{
			_entries.Clear();
			_lookup.Clear();
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return _entries.GetEnumerator();
		}

		private int IndexOfKey(TKey key)
		{
			if (!_lookup.ContainsKey(key))
			{
				return -1;
			}
			IEqualityComparer<TKey> comparer = _lookup.Comparer;
			for (int i = 0; i < _entries.Count; i++)
			{
				if (comparer.Equals(_entries[i].Key, key))
				{
					return i;
				}
			}
			return -1;
		}

		#endregion

		#region Generic interfaces

		void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
		{
			Add(key, value);
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
		{
			Add(item.Key, item.Value);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
		{
			return ((ICollection<KeyValuePair<TKey, TValue>>)_lookup).Contains(item);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
		{
			if (!((ICollection<KeyValuePair<TKey, TValue>>)_lookup).Contains(item))
			{
				return false;
			}
			return Remove(item.Key);
		}

		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			_entries.CopyTo(array, arrayIndex);
		}

		#endregion

		#region Non-generic interfaces

		object IOrderedDictionary.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (TValue)value; }
		}

		void IOrderedDictionary.Insert(int index, object key, object value)
		{
			Insert(index, (TKey)key, (TValue)value);
		}

		object IDictionary.this[object key]
		{
			get
			{
				TValue value;
				if (key is TKey && TryGetValue((TKey)key, out value))
				{
					return value;
				}
				return null;
			}
			set { this[(TKey)key] = (TValue)value; }
		}

		ICollection IDictionary.Keys
		{
			get { return GetOrderedKeys(); }
		}

		ICollection IDictionary.Values
		{
			get { return (ICollection)Values; }
		}

		bool IDictionary.IsFixedSize
		{
			get { return false; }
		}

		void IDictionary.Add(object key, object value)
		{
			Add((TKey)key, (TValue)value);
		}

		bool IDictionary.Contains(object key)
		{
			return key is TKey && ContainsKey((TKey)key);
		}

		void IDictionary.Remove(object key)
		{
			if (key is TKey)
			{
				Remove((TKey)key);
			}
		}

		IDictionaryEnumerator IOrderedDictionary.GetEnumerator()
		{
			return OrderedCopy().GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return OrderedCopy().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)_entries).SyncRoot; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (KeyValuePair<TKey, TValue> entry in _entries)
			{
				array.SetValue(new DictionaryEntry(entry.Key, entry.Value), index++);
			}
		}

		/// <summary>
		/// A snapshot in the non-generic ordered form, for the IDictionaryEnumerator the
		/// non-generic interfaces hand out.
		/// </summary>
		private OrderedDictionary OrderedCopy()
		{
			var copy = new OrderedDictionary(_entries.Count);
			foreach (KeyValuePair<TKey, TValue> entry in _entries)
			{
				copy.Add(entry.Key, entry.Value);
			}
			return copy;
		}

		#endregion
	}
}
