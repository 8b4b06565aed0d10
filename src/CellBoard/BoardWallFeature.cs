using System;
using System.Collections.Generic;

using UnityEngine;

using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Events;
using Belsavel.GameModes;
using Belsavel.Items;
using Belsavel.Shop;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The board's walls and the decorations hung on them: one WallBlock (from wallBlockPrefab)
	/// per wall of the board model and one WallDecoBlock (from wallDecoBlockPrefab) per decoration.
	/// It answers the shop's requests (EnterWallEditModeEvent: put up a wall item by tapping walls;
	/// InstantiateWallDecoItemEvent: make a decoration to place) and carries out the walls' and
	/// decorations' changes, each told to the server. An item is taken from storage when there is
	/// one, otherwise bought.
	/// </summary>
	public class BoardWallFeature : BoardFeature, IEventListener
	{
		public GameObject wallBlockPrefab;
		public GameObject wallDecoBlockPrefab;

		public static event Action<WallDecoBlock> OnWallDecoAddedToBoard = delegate { };
		public static event Action<WallDecoBlock> OnWallDecoRemovedFromBoard = delegate { };

		readonly List<WallBlock> _walls = new List<WallBlock>();

		SharedBoard Model
		{
			get { return Singleton<SharedBoard>.Instance; }
		}

		protected override void HandleAwake()
		{
			AttachToEvents();
			BoardExpansionFeatureModel.OnExpansionAdded += HandleExpansionAdded;
		}

		protected override void HandleOnDestroy()
		{
			DetachFromEvents();
			BoardExpansionFeatureModel.OnExpansionAdded -= HandleExpansionAdded;
		}

		/// <summary>
		/// A finished expansion brings its wall.
		/// </summary>
		void HandleExpansionAdded(int expansionId)
		{
			ReloadData();
		}

		protected override void ReloadData()
		{
			foreach (WallBlock wall in _walls)
			{
				if (wall != null)
				{
					Destroy(wall.gameObject);
				}
			}
			_walls.Clear();

			if (wallBlockPrefab == null || !Model.IsAvailable())
			{
				return;
			}
			foreach (WallMessage message in Model.Walls.walls)
			{
				GameObject wallObject = Instantiate(wallBlockPrefab);
				wallObject.transform.SetParent(transform, false);
				WallBlock wall = wallObject.GetComponent<WallBlock>();
				wall.InitWithMessage(message, this);
				_walls.Add(wall);
				if (message.decoItemId != 0)
				{
					WallDecoBlock deco = MakeWallDeco(message.decoItemId);
					if (deco != null)
					{
						deco.HangOnWall(wall);
						wall.Decoration = deco;
					}
				}
			}
		}

		#region IEventListener
		public void AttachToEvents()
		{
			EventManager.AttachListenerToEvent(EnterWallEditModeEvent.GetSharedEvent(), this);
			EventManager.AttachListenerToEvent(InstantiateWallDecoItemEvent.GetSharedEvent(), this);
		}

		public void OnEventReceived(IEvent eventReceived)
		{
			var enterWallEditMode = eventReceived as EnterWallEditModeEvent;
			if (enterWallEditMode != null)
			{
				WallEditMode.wallId = enterWallEditMode.ItemId;
				GameModeManager.Instance.EnableGameMode<WallEditMode>();
				return;
			}

			var instantiateWallDeco = eventReceived as InstantiateWallDecoItemEvent;
			if (instantiateWallDeco != null)
			{
				WallDecoBlock deco = CreateWallDeco(instantiateWallDeco.ItemId);
				if (deco != null && instantiateWallDeco.OnInstantiated != null)
				{
					instantiateWallDeco.OnInstantiated(deco);
				}
			}
		}

		public void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(EnterWallEditModeEvent.GetSharedEvent(), this);
			EventManager.DetachListenerForEvent(InstantiateWallDecoItemEvent.GetSharedEvent(), this);
		}
		#endregion

		#region Walls
		/// <summary>
		/// Puts up the wall item on the wall (SwitchWallChangeEventMessage). False for the same item,
		/// an item that is not a wall, or one neither stored nor affordable.
		/// </summary>
		public bool SwitchWall(WallBlock wall, int itemId)
		{
			ICellBoardItemMessage item = Singleton<CellBoardItemList>.Instance.LoadById(itemId);
			if (itemId == wall.ItemId || item == null || item.CellBoardItem == null || !item.CellBoardItem.IsWall)
			{
				return false;
			}
			bool fromStorage;
			if (!TakeItem(item, out fromStorage))
			{
				return false;
			}
			wall.WallInfo.itemId = itemId;
			wall.RefreshModel();
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new SwitchWallChangeEventMessage(wall.WallInfo.x, wall.WallInfo.z, wall.WallInfo.orientation, itemId, fromStorage));
			return true;
		}
		#endregion

		#region Wall decorations
		/// <summary>
		/// A new decoration of the item, not yet placed, shown on the first wall without one; null
		/// when every wall has one or it cannot be made.
		/// </summary>
		public WallDecoBlock CreateWallDeco(int itemId)
		{
			WallBlock freeWall = _walls.Find(wall => wall.Decoration == null);
			if (freeWall == null)
			{
				return null;
			}
			WallDecoBlock deco = MakeWallDeco(itemId);
			if (deco != null)
			{
				deco.HangOnWall(freeWall);
			}
			return deco;
		}

		/// <summary>
		/// Places a new decoration on the wall it is shown on (AddWallDecoChangeEventMessage). False
		/// when that wall holds another one or the item is neither stored nor affordable.
		/// </summary>
		public bool AddWallDeco(WallDecoBlock deco)
		{
			ICellBoardItemMessage item = Singleton<CellBoardItemList>.Instance.LoadById(deco.ItemId);
			if (deco.IsPlaced || !deco.IsItemPlacementValid() || item == null || item.CellBoardItem == null)
			{
				return false;
			}
			bool fromStorage;
			if (!TakeItem(item, out fromStorage))
			{
				return false;
			}
			WallBlock wall = deco.Wall;
			wall.WallInfo.decoItemId = deco.ItemId;
			wall.Decoration = deco;
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new AddWallDecoChangeEventMessage(wall.WallInfo.x, wall.WallInfo.z, deco.ItemId, wall.WallInfo.orientation));
			if (!fromStorage)
			{
				EventManager.BroadcastEvent(new GainItemEvent(deco.ItemId, 1));
			}
			EventManager.BroadcastEvent(new PlaceItemEvent(deco.ItemId));
			OnWallDecoAddedToBoard(deco);
			return true;
		}

		/// <summary>
		/// Moves a placed decoration from the wall it was placed on to the wall it is shown on now
		/// (MoveWallDecoChangeEventMessage). False when that wall holds another decoration.
		/// </summary>
		public bool MoveWallDeco(WallDecoBlock deco, WallBlock fromWall)
		{
			WallBlock toWall = deco.Wall;
			if (fromWall == toWall)
			{
				return true;
			}
			if (fromWall.Decoration != deco || (toWall.Decoration != null && toWall.Decoration != deco))
			{
				return false;
			}
			fromWall.WallInfo.decoItemId = 0;
			fromWall.Decoration = null;
			toWall.WallInfo.decoItemId = deco.ItemId;
			toWall.Decoration = deco;
			var from = new IntVector2 { x = fromWall.WallInfo.x, y = fromWall.WallInfo.z };
			var to = new IntVector2 { x = toWall.WallInfo.x, y = toWall.WallInfo.z };
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new MoveWallDecoChangeEventMessage(from, to, deco.ItemId, fromWall.WallInfo.orientation, toWall.WallInfo.orientation));
			return true;
		}

		/// <summary>
		/// Takes a placed decoration off the board into storage (StoreWallDecoChangeEventMessage).
		/// False when storage refuses it.
		/// </summary>
		public bool StoreWallDeco(WallDecoBlock deco)
		{
			if (!deco.IsPlaced || !BoardStorageManager.Instance.StoreBoardItem(deco.ItemId))
			{
				return false;
			}
			WallMessage wall = deco.Wall.WallInfo;
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new StoreWallDecoChangeEventMessage(wall.x, wall.z, deco.ItemId, wall.orientation));
			RemoveWallDeco(deco);
			return true;
		}

		/// <summary>
		/// Sells a placed decoration for its selling price (SellWallDecoChangeEventMessage).
		/// </summary>
		public void SellWallDeco(WallDecoBlock deco)
		{
			if (!deco.CanSellEditableItem())
			{
				return;
			}
			ICellBoardItemMessage item = Singleton<CellBoardItemList>.Instance.LoadById(deco.ItemId);
			Singleton<CurrencyManager>.Instance.AddCurrency(item.CellBoardItem.sellingPrice, CurrencyManager.CurrencyType.CASH);
			WallMessage wall = deco.Wall.WallInfo;
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new SellWallDecoChangeEventMessage(wall.x, wall.z, deco.ItemId, wall.orientation));
			RemoveWallDeco(deco);
		}

		void RemoveWallDeco(WallDecoBlock deco)
		{
			deco.Wall.WallInfo.decoItemId = 0;
			deco.Wall.Decoration = null;
			OnWallDecoRemovedFromBoard(deco);
			Destroy(deco.gameObject);
		}

		WallDecoBlock MakeWallDeco(int itemId)
		{
			if (wallDecoBlockPrefab == null)
			{
				return null;
			}
			WallDecoBlock deco = Instantiate(wallDecoBlockPrefab).GetComponent<WallDecoBlock>();
			deco.Init(itemId, this);
			return deco;
		}
		#endregion

		/// <summary>
		/// Takes one of the item out of storage, or else buys it (remembered as purchased). False
		/// when it is not stored and the user cannot afford it.
		/// </summary>
		bool TakeItem(ICellBoardItemMessage item, out bool fromStorage)
		{
			int itemId = item.BaseItem.itemId;
			fromStorage = BoardStorageManager.Instance.HasItem(itemId);
			if (fromStorage)
			{
				return BoardStorageManager.Instance.UnstoreItem(itemId);
			}
			if (!Singleton<CurrencyManager>.Instance.SpendCurrency(item.CellBoardItem))
			{
				return false;
			}
			Model.AddPurchasedItem(itemId);
			return true;
		}
	}
}
