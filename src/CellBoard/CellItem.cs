using UnityEngine;

using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The item standing on a cell: the object under the cell's pivot that holds the item's model.
	/// It always shows the cell's current item: its data is read by the cell's item id, and the
	/// cell has the model loaded again when the item changes. The model (the item's prefab) is a
	/// child of this object; it loads while this object is active, and a later load replaces an
	/// earlier one that has not finished.
	/// </summary>
	public class CellItem : MonoBehaviour
	{
		private Cell _cell;

		private ItemInstantiator _instantiator;
		private GameObject _model;

		/// <summary>
		/// Numbers the loads, so a model that arrives for an earlier load is thrown away.
		/// </summary>
		private int _loadCount;

		/// <summary>
		/// The prefab still to load once this object is active; null when none waits.
		/// </summary>
		private string _pendingPrefabName;

		void Awake()
		{
			_cell = GetComponentInParent<Cell>();
		}

		void OnEnable()
		{
			if (_pendingPrefabName != null)
			{
				StartLoad();
			}
		}

		public int ItemId
		{
			get { return _cell.ItemId; }
		}

		/// <summary>
		/// The item's data; null for an item missing from the item list.
		/// </summary>
		public ICellBoardItemMessage ItemInfo
		{
			get { return CellBoardItemList.Instance.LoadById(ItemId); }
		}

		public int Category
		{
			get { return ItemInfo.CellBoardItem.category; }
		}

		public string Name
		{
			get { return ItemInfo.BaseItem.name; }
		}

		/// <summary>
		/// The item whose model is shown or loading; 0 before the first load.
		/// </summary>
		internal int ModelItemId { get; private set; }

		/// <summary>
		/// Set once the current load has put its model in place.
		/// </summary>
		internal bool IsModelLoaded { get; private set; }

		/// <summary>
		/// Loads the model of the cell's current item and tells the cell how it went: an item
		/// missing from the item list fails, and one without a prefab shows nothing (culled), both
		/// at once; otherwise the model is in place when the prefab has loaded (a prefab that
		/// cannot be loaded comes as the loader's fallback object).
		/// </summary>
		internal void LoadModel()
		{
			_loadCount++;
			_pendingPrefabName = null;
			IsModelLoaded = false;
			ModelItemId = ItemId;

			ICellBoardItemMessage itemInfo = ItemInfo;
			if (itemInfo == null || itemInfo.CellBoardItem == null)
			{
				RemoveModel();
				_cell.ItemModelLoadFailed();
				return;
			}

			if (string.IsNullOrEmpty(itemInfo.CellBoardItem.prefabName))
			{
				RemoveModel();
				_cell.ItemModelCulled();
				return;
			}

			_pendingPrefabName = itemInfo.CellBoardItem.prefabName;
			if (isActiveAndEnabled)
			{
				StartLoad();
			}
		}

		void StartLoad()
		{
			string prefabName = _pendingPrefabName;
			_pendingPrefabName = null;
			int load = _loadCount;

			if (_instantiator == null)
			{
				_instantiator = gameObject.GetOrAddComponent<ItemInstantiator>();
			}

			// The old model stays until the new one is in place, so the cell is never empty
			// between them.
			_instantiator.InstantiateItem(prefabName, newModel =>
			{
				if (load != _loadCount)
				{
					Destroy(newModel);
					return;
				}

				RemoveModel();
				_model = newModel;
				IsModelLoaded = true;
				_cell.ItemModelLoaded();
			});
		}

		void RemoveModel()
		{
			if (_model != null)
			{
				Destroy(_model);
				_model = null;
			}
		}
	}
}
