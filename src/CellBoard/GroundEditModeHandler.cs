using System.Collections.Generic;

using UnityEngine;

using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.GameModes;
using Belsavel.Items;
using Belsavel.Shop;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The board's floor: one GroundBlock (from groundBlockPrefab) per floor block of the board
	/// model, laid where its expansion lies, and the floor's edit mode. It is the blocks' data
	/// source: a floor tile may be laid when it differs from the block's, and it is taken from
	/// storage or else bought.
	/// </summary>
	public class GroundEditModeHandler : BoardFeature
	{
		public GameObject groundBlockPrefab;

		readonly List<GroundBlock> _blocks = new List<GroundBlock>();

		SharedBoard Model
		{
			get { return Singleton<SharedBoard>.Instance; }
		}

		protected override void HandleAwake()
		{
			BoardExpansionFeatureModel.OnExpansionAdded += HandleExpansionAdded;
		}

		protected override void HandleOnDestroy()
		{
			BoardExpansionFeatureModel.OnExpansionAdded -= HandleExpansionAdded;
		}

		/// <summary>
		/// A finished expansion brings its floor block.
		/// </summary>
		void HandleExpansionAdded(int expansionId)
		{
			ReloadData();
		}

		protected override void ReloadData()
		{
			foreach (GroundBlock block in _blocks)
			{
				if (block != null)
				{
					Destroy(block.gameObject);
				}
			}
			_blocks.Clear();

			if (groundBlockPrefab == null || !Model.IsAvailable())
			{
				return;
			}
			foreach (GroundBlockMessage message in Model.Ground.groundBlocks)
			{
				IExpansionMessage expansion = Singleton<SharedExpansionList>.Instance.GetExpansionById(message.expansionId);
				if (expansion == null)
				{
					continue;
				}
				GameObject blockObject = Instantiate(groundBlockPrefab);
				blockObject.transform.SetParent(transform, false);
				GroundBlock block = blockObject.GetComponent<GroundBlock>();
				block.InitWithMessage(message, expansion.BaseExpansion.BoundingRect, this);
				_blocks.Add(block);
			}
		}

		/// <summary>
		/// Starts laying the floor tile GroundEditMode.tileId: taps on floor blocks lay it until the
		/// mode is left.
		/// </summary>
		public void EnterGroundEditMode()
		{
			GameModeManager.Instance.EnableGameMode<GroundEditMode>();
		}

		/// <summary>
		/// Whether the floor tile newTileId may replace currentTileId: a different floor tile that
		/// is in storage or that the user can afford.
		/// </summary>
		public bool CanSwitchGroundTile(int newTileId, int currentTileId)
		{
			if (newTileId == currentTileId)
			{
				return false;
			}
			ICellBoardItemMessage item = Singleton<CellBoardItemList>.Instance.LoadById(newTileId);
			if (item == null || item.CellBoardItem == null || !item.CellBoardItem.IsGround)
			{
				return false;
			}
			return BoardStorageManager.Instance.HasItem(newTileId) || Singleton<CurrencyManager>.Instance.CheckIfUserCanAfford(item.CellBoardItem);
		}

		/// <summary>
		/// Lays the tile on the block: taken out of storage when there is one, otherwise bought;
		/// the server hears of it (SwitchGroundTileChangeEventMessage). False when it may not be
		/// laid.
		/// </summary>
		public bool SwitchGroundTile(GroundBlock block, int newTileId)
		{
			if (!CanSwitchGroundTile(newTileId, block.TileID))
			{
				return false;
			}
			bool fromStorage = BoardStorageManager.Instance.HasItem(newTileId);
			if (fromStorage)
			{
				BoardStorageManager.Instance.UnstoreItem(newTileId);
			}
			else
			{
				Singleton<CurrencyManager>.Instance.SpendCurrency(Singleton<CellBoardItemList>.Instance[newTileId].CellBoardItem);
				Model.AddPurchasedItem(newTileId);
			}
			foreach (GroundBlockMessage message in Model.Ground.groundBlocks)
			{
				if (message.expansionId == block.ExpansionId)
				{
					message.tileId = newTileId;
				}
			}
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new SwitchGroundTileChangeEventMessage(block.ExpansionId, newTileId, fromStorage));
			return true;
		}
	}
}
