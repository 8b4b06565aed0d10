using UnityEngine;

using Belsavel.Core;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// One object on the board: the cell's message (which item, where, and its state), its item
	/// under the pivot, and the edit actions the edit views call. It asks its data source about the
	/// board and its listener to add, store or sell it. The message must be given with
	/// InitWithMessage before any other member is used.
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
		/// id.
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
		}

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
		/// Only a placed cell that is fully built can go to storage.
		/// </summary>
		public bool CanStoreEditableItem()
		{
			return _dataSource.IsAlreadyPurchasedCell(this) && IsFullyBuilt();
		}

		public bool CanRotateEditableItem()
		{
			return true;
		}

		/// <summary>
		/// Only a placed cell can be sold.
		/// </summary>
		public bool CanSellEditableItem()
		{
			return _dataSource.IsAlreadyPurchasedCell(this);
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
	}
}
