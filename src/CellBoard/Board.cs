using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Items;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Typed view over the "Board" game-context model, the board as the server keeps it: its cells
	/// read as TCell, the user's stored and bought items, the floor and the walls. The framework's
	/// SharedBoard and the game's board observe the one message, so a change made through either is
	/// seen by both. Moving and storing a cell tell the server here; adding and selling are told by
	/// BoardManager.
	/// </summary>
	public abstract class Board<TCell, TBoard> : GameContextModel<BoardMessage, TBoard> where TBoard : MonoBehaviour where TCell : class, ICellMessage
	{
		Rect _boundingRect;

		/// <summary>
		/// The message _boundingRect was worked out from; null to work it out again.
		/// </summary>
		BoardMessage _boundingRectSource;

		/// <summary>
		/// The board's name; empty before the board has loaded.
		/// </summary>
		public string Description
		{
			get { return Data == null ? string.Empty : Data.description; }
		}

		/// <summary>
		/// Where the board lies in the world; the origin before the board has loaded.
		/// </summary>
		public Vector3 Position
		{
			get { return Data == null ? Vector3.zero : new Vector3(Data.x, 0, Data.z); }
		}

		/// <summary>
		/// The slots the board's floor covers: the smallest rect holding the expansions that have a
		/// floor block. Kept until ClearBoundingRectCache or until the board is loaded again;
		/// empty while no expansion is known.
		/// </summary>
		public Rect BoundingRect
		{
			get
			{
				if (_boundingRectSource != Data)
				{
					_boundingRect = ComputeBoundingRect();
					_boundingRectSource = Data;
				}
				return _boundingRect;
			}
		}

		public void ClearBoundingRectCache()
		{
			_boundingRectSource = null;
		}

		/// <summary>
		/// A copy of the cell list, in the server's order; null before the board has loaded.
		/// </summary>
		public List<TCell> Cells
		{
			get { return Data == null ? null : Data.cells.Cast<TCell>().ToList(); }
		}

		public UserItemDictionaryMessage UserItems
		{
			get { return Data.userItems; }
		}

		/// <summary>
		/// Every item bought for the board, once per purchase.
		/// </summary>
		public IEnumerable<int> UserPurchasedItems
		{
			get { return Data.purchasedItems; }
		}

		public GroundFeatureMessage Ground
		{
			get { return Data.ground; }
		}

		public WallFeatureMessage Walls
		{
			get { return Data.walls; }
		}

		public UserExpansionDictionaryMessage UserExpansions
		{
			get { return Data.userExpansions; }
		}

		#region Cell queries
		/// <summary>
		/// The cell with this id, or null.
		/// </summary>
		public TCell GetCellById(ulong cellId)
		{
			return GetCellsFilteredByCondition(cell => cell.BaseCell.cellId == cellId).FirstOrDefault();
		}

		public bool IsAlreadyPurchasedCell(ulong cellId)
		{
			return GetCellById(cellId) != null;
		}

		public TCell[] GetCellsFilteredByCondition(Func<TCell, bool> condition)
		{
			return Data.cells.Cast<TCell>().Where(condition).ToArray();
		}

		public TCell[] GetCellsWithItemId(int itemId)
		{
			return GetCellsFilteredByCondition(cell => cell.BaseCell.itemId == itemId);
		}

		/// <summary>
		/// The cells holding any item of the given item's upgrade chain.
		/// </summary>
		public TCell[] GetCellsWithBaseItemId(int itemId)
		{
			ItemUpgradeManager upgrades = Singleton<ItemUpgradeManager>.Instance;
			int baseItemId = upgrades.BaseItemId(itemId);
			return GetCellsFilteredByCondition(cell => upgrades.BaseItemId(cell.BaseCell.itemId) == baseItemId);
		}

		/// <summary>
		/// The cells running this craft.
		/// </summary>
		public TCell[] GetCellsWithCraftId(int craftId)
		{
			return GetCellsFilteredByCondition(cell => cell.BaseCell.craftId == craftId);
		}

		/// <summary>
		/// The cells whose item is of the category and, unless subCategory is 0, of that
		/// subcategory. Cells of unknown items never match.
		/// </summary>
		public TCell[] GetCellsWithItemCategory(int category, int subCategory)
		{
			return GetCellsFilteredByCondition(cell =>
			{
				ICellBoardItemMessage item = CellBoardItemList.Instance.LoadById(cell.BaseCell.itemId);
				return item != null && item.CellBoardItem != null
					&& item.CellBoardItem.category == category
					&& (subCategory == 0 || item.CellBoardItem.subCategory == subCategory);
			});
		}

		/// <summary>
		/// Whether the item has ever been bought for the board.
		/// </summary>
		public bool IsAlreadyPurchasedItem(int itemId)
		{
			return Data.purchasedItems.Contains(itemId);
		}
		#endregion

		#region Changes
		/// <summary>
		/// Puts a new cell on the board; the message is kept as it is, so the cell object that holds
		/// it shares it with the board.
		/// </summary>
		public void AddCell(ICellMessage cell)
		{
			Data.cells.Add(cell);
		}

		public void RemoveCell(ulong cellId)
		{
			Data.cells.RemoveAll(cell => ((ICellMessage)cell).BaseCell.cellId == cellId);
		}

		public void AddPurchasedItem(int itemId)
		{
			Data.purchasedItems.Add(itemId);
		}

		/// <summary>
		/// Moves a cell and tells the server (MoveCellChangeEventMessage). An unknown cell is left
		/// alone.
		/// </summary>
		public void SetCellPosition(ulong cellId, Vector3 position, Quaternion rotation)
		{
			TCell cell = GetCellById(cellId);
			if (cell == null)
			{
				return;
			}
			cell.BaseCell.Position = position;
			cell.BaseCell.Rotation = rotation;
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new MoveCellChangeEventMessage(cell.BaseCell));
		}

		/// <summary>
		/// Puts the cell's item into the user's storage and tells the server
		/// (StoreCellChangeEventMessage). The cell itself stays in the board until RemoveCell. False
		/// for an unknown cell or when storage refuses the item.
		/// </summary>
		public bool StoreCell(ulong cellId)
		{
			TCell cell = GetCellById(cellId);
			if (cell == null || !BoardStorageManager.Instance.StoreBoardItem(cell.BaseCell.itemId))
			{
				return false;
			}
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new StoreCellChangeEventMessage(cellId));
			return true;
		}
		#endregion

		Rect ComputeBoundingRect()
		{
			bool any = false;
			float xMin = 0, zMin = 0, xMax = 0, zMax = 0;
			if (Data == null)
			{
				return new Rect(0, 0, 0, 0);
			}
			foreach (GroundBlockMessage block in Data.ground.groundBlocks)
			{
				IExpansionMessage expansion = Singleton<SharedExpansionList>.Instance.GetExpansionById(block.expansionId);
				if (expansion == null)
				{
					continue;
				}
				Rect rect = expansion.BaseExpansion.BoundingRect;
				xMin = any ? Mathf.Min(xMin, rect.x) : rect.x;
				zMin = any ? Mathf.Min(zMin, rect.y) : rect.y;
				xMax = any ? Mathf.Max(xMax, rect.x + rect.width) : rect.x + rect.width;
				zMax = any ? Mathf.Max(zMax, rect.y + rect.height) : rect.y + rect.height;
				any = true;
			}
			return new Rect(xMin, zMin, xMax - xMin, zMax - zMin);
		}
	}
}
