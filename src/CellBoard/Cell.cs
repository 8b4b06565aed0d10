using System;
using System.Collections.Generic;

using UnityEngine;

using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// One object on the board: the cell's message (which item, where, and its state), its item
	/// under the pivot, and the edit actions the edit views call. It asks its data source about the
	/// board and its listener to add, store or sell it. The message must be given with
	/// InitWithMessage before any other member is used.
	/// A placed cell (one of the board's) also gets the cell behaviours its item's data names
	/// (CellBoardItemMessage.cellBehaviours); one marked [ShouldAttachWhileBuilding(false)] waits
	/// until the cell is fully built. A cell being placed gets none until it is added.
	/// </summary>
	public class Cell : MonoBehaviour, IEditableItem
	{
		public delegate void CellCallback(Cell cell);

		/// <summary>
		/// The layer of every cell, so board queries can find cells alone.
		/// </summary>
		public const string kCellLayerName = "Cell";

		/// <summary>
		/// The turn of one rotate action, in degrees about Y.
		/// </summary>
		const float kRotationStep = 90f;

		/// <summary>
		/// The point the item, its effects and its food hang from. A child "Pivot" is made on wake
		/// when the prefab sets none.
		/// </summary>
		public Transform pivot;

		/// <summary>
		/// The cell's item; null until InitWithMessage.
		/// </summary>
		public CellItem item;

		/// <summary>
		/// Raised once the item's model is in place, when it could not be loaded, or when it is not
		/// shown; each of them settles the item's loading.
		/// </summary>
		public event CellCallback CellItemLoaded = delegate { };
		public event CellCallback CellItemLoadFailed = delegate { };
		public event CellCallback CellItemCulled = delegate { };

		ICellDataSource _dataSource;
		ICellListener _listener;

		/// <summary>
		/// The behaviours this cell added for its item, so those of an earlier item can go.
		/// </summary>
		readonly List<Component> _attachedBehaviours = new List<Component>();

		/// <summary>
		/// The cell's message. A placed cell shares it with the board's model, so a change here is a
		/// change of the model.
		/// </summary>
		public ICellMessage CellInfo { get; private set; }

		public ulong CellId
		{
			get { return CellInfo.BaseCell.cellId; }
		}

		public int ItemId
		{
			get { return CellInfo.BaseCell.itemId; }
		}

		public Transform ObjectTransform
		{
			get { return transform; }
		}

		void Awake()
		{
			if (pivot == null)
			{
				pivot = transform.AddChild("Pivot").transform;
			}
		}

		protected virtual void OnDestroy()
		{
			if (CellInfo != null)
			{
				CellRegistry.Instance.Unregister(this);
			}
		}

		/// <summary>
		/// Gives the cell its message, board and listener: the cell goes on the cell layer, to the
		/// message's position and rotation in the board, gets its item, and is registered under its
		/// id. A placed cell gets its behaviours here, before this returns; the item's model loads
		/// after, and its outcome is raised as CellItemLoaded, CellItemLoadFailed or CellItemCulled.
		/// </summary>
		public void InitWithMessage(ICellMessage cellMessage, ICellDataSource dataSource, ICellListener listener)
		{
			CellInfo = cellMessage;
			_dataSource = dataSource;
			_listener = listener;

			gameObject.layer = LayerMask.NameToLayer(kCellLayerName);
			transform.localPosition = cellMessage.BaseCell.Position;
			transform.localRotation = cellMessage.BaseCell.Rotation;

			if (item == null)
			{
				item = pivot.AddChild("Item").AddComponent<CellItem>();
			}

			CellRegistry.Instance.Register(this);

			AttachCellBehaviours();
			item.LoadModel();
		}

		/// <summary>
		/// Brings the cell in step with its message after a change: the behaviours its item and
		/// state call for (a cell just added to the board gets its behaviours; one just fully built
		/// gets those that wait for it), and the model, loaded again when the item changed or when
		/// forceReload is set. Behaviours added while the model is already in place hear
		/// CellItemLoaded again, since they missed it.
		/// </summary>
		public void RefreshCellItem(bool forceReload)
		{
			bool behavioursAdded = AttachCellBehaviours();

			if (forceReload || item.ModelItemId != ItemId)
			{
				item.LoadModel();
			}
			else if (behavioursAdded && item.IsModelLoaded)
			{
				CellItemLoaded(this);
			}
		}

		/// <summary>
		/// Turns the cell's item into its upgrade when the data source allows it: the delegate
		/// hears before and after, the message takes the new item id (so the board's model does),
		/// and the new item's behaviours and model replace the old ones.
		/// </summary>
		public void Upgrade(ICellBoardItemUpgradeDataSource dataSource, ICellBoardItemUpgradeDelegate upgradeDelegate)
		{
			if (!dataSource.CanUpgrade(this))
			{
				return;
			}

			int upgradedItemId = dataSource.UpgradedItemId(this);
			upgradeDelegate.CellItemWillUpgrade(this);

			CellInfo.BaseCell.itemId = upgradedItemId;
			RefreshCellItem(false);

			upgradeDelegate.CellItemUpgraded(this);
		}

		#region Item model
		internal void ItemModelLoaded()
		{
			CellItemLoaded(this);
		}

		internal void ItemModelLoadFailed()
		{
			CellItemLoadFailed(this);
		}

		internal void ItemModelCulled()
		{
			CellItemCulled(this);
		}
		#endregion

		#region Cell behaviours
		/// <summary>
		/// Removes the behaviours added for an earlier item that the current one does not name,
		/// and, on a placed cell, adds those of the current item that are missing and allowed in
		/// the cell's state. True when any was added.
		/// </summary>
		bool AttachCellBehaviours()
		{
			ICellBoardItemMessage itemInfo = item.ItemInfo;
			List<string> typeNames = (itemInfo != null && itemInfo.CellBoardItem != null && itemInfo.CellBoardItem.cellBehaviours != null)
				? itemInfo.CellBoardItem.cellBehaviours
				: new List<string>();

			for (int i = _attachedBehaviours.Count - 1; i >= 0; i--)
			{
				Component behaviour = _attachedBehaviours[i];
				if (behaviour == null || !typeNames.Contains(behaviour.GetType().FullName))
				{
					if (behaviour != null)
					{
						Destroy(behaviour);
					}
					_attachedBehaviours.RemoveAt(i);
				}
			}

			if (!_dataSource.IsAlreadyPurchasedCell(this))
			{
				return false;
			}

			bool fullyBuilt = IsFullyBuilt();
			bool added = false;
			foreach (string typeName in typeNames)
			{
				Type type = FindComponentType(typeName);
				if (type == null)
				{
					Debug.LogWarning("Item " + ItemId + " names an unknown cell behaviour: " + typeName);
					continue;
				}
				if (GetComponent(type) != null || (!fullyBuilt && !ShouldAttachWhileBuilding(type)))
				{
					continue;
				}
				_attachedBehaviours.Add(gameObject.AddComponent(type));
				added = true;
			}
			return added;
		}

		static Type FindComponentType(string typeName)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(typeName, false);
				if (type != null && typeof(Component).IsAssignableFrom(type))
				{
					return type;
				}
			}
			return null;
		}

		static bool ShouldAttachWhileBuilding(Type type)
		{
			var attribute = (ShouldAttachWhileBuildingAttribute)Attribute.GetCustomAttribute(type, typeof(ShouldAttachWhileBuildingAttribute), true);
			return attribute == null || attribute.ShouldAttach;
		}
		#endregion

		/// <summary>
		/// The cell with this id, or null.
		/// </summary>
		public static Cell GetCellWithCellId(ulong cellId)
		{
			return CellRegistry.Instance.GetCellById(cellId);
		}

		/// <summary>
		/// A cell holding this item, or null when none does. Which one, when several do, is not
		/// defined.
		/// </summary>
		public static Cell GetCellWithItemId(int itemId)
		{
			foreach (Cell cell in CellRegistry.Instance.Cells)
			{
				if (cell.ItemId == itemId)
				{
					return cell;
				}
			}
			return null;
		}

		/// <summary>
		/// Moves the cell within the board (model space) and keeps its message in step, whole slots
		/// and whole degrees.
		/// </summary>
		public void UpdatePosition(Vector3 position, Quaternion rotation)
		{
			transform.localPosition = position;
			transform.localRotation = rotation;
			CellInfo.BaseCell.Position = position;
			CellInfo.BaseCell.Rotation = rotation;
		}

		/// <summary>
		/// True for a cell in the next slot along x or z; diagonal slots and the cell itself are
		/// not adjacent.
		/// </summary>
		public bool IsAdjacentToCell(Cell cell)
		{
			Vector3 offset = cell.CellInfo.BaseCell.Position - CellInfo.BaseCell.Position;
			int dx = System.Math.Abs(Mathf.RoundToInt(offset.x));
			int dz = System.Math.Abs(Mathf.RoundToInt(offset.z));
			return dx + dz == 1;
		}

		public bool IsUnderConstruction()
		{
			return CellInfo.BaseCell.IsUnderConstruction();
		}

		public bool IsBeingBuilt()
		{
			return CellInfo.BaseCell.IsBeingBuilt();
		}

		public bool IsFullyBuilt()
		{
			return CellInfo.BaseCell.IsReady();
		}

		#region IEditableItem
		/// <summary>
		/// Only a placed cell that is fully built, of a storable item, can go to storage.
		/// </summary>
		public bool CanStoreEditableItem()
		{
			return _dataSource.IsAlreadyPurchasedCell(this) && IsFullyBuilt() && HasItemFlag(ItemFlags.FLAG_STORABLE);
		}

		public bool CanRotateEditableItem()
		{
			return true;
		}

		/// <summary>
		/// Only a placed cell of an item not flagged unsellable can be sold.
		/// </summary>
		public bool CanSellEditableItem()
		{
			return _dataSource.IsAlreadyPurchasedCell(this) && !HasItemFlag(ItemFlags.FLAG_NONSELLABLE);
		}

		/// <summary>
		/// Turns the cell a quarter turn about Y where it stands.
		/// </summary>
		public void RotateEditableItem()
		{
			UpdatePosition(transform.localPosition, transform.localRotation * Quaternion.Euler(0, kRotationStep, 0));
		}

		public bool StoreEditableItem()
		{
			return _listener.StoreCell(this);
		}

		public void SellEditableItem()
		{
			_listener.SellCell(this);
		}

		public bool IsItemPlacementValid()
		{
			return _dataSource.IsCellPlacementValid(this);
		}

		public bool AddItem()
		{
			return _listener.AddCell(this);
		}
		#endregion

		/// <summary>
		/// False for an item missing from the item list.
		/// </summary>
		bool HasItemFlag(int flag)
		{
			ICellBoardItemMessage itemInfo = item.ItemInfo;
			return itemInfo != null && itemInfo.CellBoardItem != null && (itemInfo.CellBoardItem.flags & flag) != 0;
		}
	}
}
