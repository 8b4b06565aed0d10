using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// A stack that tells its listener about every push, pop and removal, with the index (from the
	/// bottom) of the item that was pushed or taken off. Initialize and Clear set the whole content
	/// without telling.
	/// </summary>
	public class ListenerStack<T>
	{
		private readonly List<T> _items = new List<T>();

		/// <summary>
		/// Called after each Push, Pop and Remove.
		/// </summary>
		public System.Action<ListenerStackActionType, int> OnStackChanged;

		/// <summary>
		/// The items, bottom first. This is the stack's own list, not a copy.
		/// </summary>
		public List<T> ItemList
		{
			get { return _items; }
		}

		/// <summary>
		/// The top item, or default(T) when the stack is empty.
		/// </summary>
		public T Peek()
		{
			if (_items.Count == 0)
			{
				return default(T);
			}
			return _items[_items.Count - 1];
		}

		/// <summary>
		/// Replaces the content with the given items, the last one on top.
		/// </summary>
		public void Initialize(params T[] items)
		{
			_items.Clear();
			_items.AddRange(items);
		}

		public void Clear()
		{
			_items.Clear();
		}

		public void Push(T item)
		{
			_items.Add(item);
			NotifyStackChanged(ListenerStackActionType.Push, _items.Count - 1);
		}

		/// <summary>
		/// Takes the top item off and returns it; on an empty stack returns default(T) and tells
		/// nobody.
		/// </summary>
		public T Pop()
		{
			if (_items.Count == 0)
			{
				return default(T);
			}
			int index = _items.Count - 1;
			T item = _items[index];
			_items.RemoveAt(index);
			NotifyStackChanged(ListenerStackActionType.Pop, index);
			return item;
		}

		/// <summary>
		/// Takes out the topmost entry equal to item, wherever it is, and returns it. When the item
		/// is not in the stack it returns default(T) and tells nobody.
		/// </summary>
		public T Remove(T item)
		{
			int index = _items.LastIndexOf(item);
			if (index < 0)
			{
				return default(T);
			}
			T removed = _items[index];
			_items.RemoveAt(index);
			NotifyStackChanged(ListenerStackActionType.Remove, index);
			return removed;
		}

		private void NotifyStackChanged(ListenerStackActionType action, int index)
		{
			if (OnStackChanged != null)
			{
				OnStackChanged(action, index);
			}
		}
	}
}
