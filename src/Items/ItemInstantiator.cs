using System;

using UnityEngine;

using Belsavel.Core;

namespace Belsavel.Items
{
	/// <summary>
	/// A PrefabLoader that also loads an item's model by item id (the item's prefabName). The new
	/// object is parented under this one and handed to the callback; a model that cannot be loaded
	/// comes as the loader's fallback object. Being a PrefabLoader, it is also found by
	/// GetComponent&lt;PrefabLoader&gt; on its object.
	/// </summary>
	public class ItemInstantiator : PrefabLoader
	{
		public void InstantiateItem(string prefabName, Action<GameObject> callback)
		{
			InstantiateObject(prefabName, callback);
		}

		/// <summary>
		/// Loads the item's model. An unknown item, or one without a model, gets the loader's
		/// fallback object, as a prefab that cannot be loaded does.
		/// </summary>
		public void InstantiateItem(int itemId, Action<GameObject> callback)
		{
			ICellBoardItemMessage item = CellBoardItemList.Instance.LoadById(itemId);
			string prefabName = (item != null && item.CellBoardItem != null) ? item.CellBoardItem.prefabName : null;
			InstantiateItem(prefabName, callback);
		}
	}
}
