using System.Collections;

using UnityEngine;

using Belsavel.Core;

namespace Belsavel.Items
{
	/// <summary>
	/// Typed view over the "Items" game-context dictionary, keyed by item id. Values are cast to T
	/// on read, so every value must be a T. Several lists (the framework's ItemList and
	/// CellBoardItemList, and the game's own) observe the one "Items" message.
	/// </summary>
	public abstract class BaseItemList<T, S> : GameContextModel<ItemDictionaryMessage, S> where S : MonoBehaviour where T : IItemMessage
	{
		/// <summary>
		/// Throws on an unknown id; LoadById gives null instead.
		/// </summary>
		public T this[int itemId]
		{
			get { return (T)Data.data[itemId]; }
		}

		public bool ContainsKey(int itemId)
		{
			return Data.data.ContainsKey(itemId);
		}

		/// <summary>
		/// The item, or default(T) (null) for an unknown id.
		/// </summary>
		public T LoadById(int itemId)
		{
			if (!Data.data.ContainsKey(itemId))
			{
				return default(T);
			}
			return this[itemId];
		}

		public ICollection Items
		{
			get { return Data.data.Values; }
		}
	}
}
