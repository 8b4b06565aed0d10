using System.Collections.Generic;

using ProtoBuf;
using UnityEngine;

using Belsavel.Core.Protobuf;
using Belsavel.Shop;

namespace Belsavel.Items
{
	/// <summary>
	/// The board part of an item: its category, level and count limits, prices, the model and cell
	/// behaviours of its cell, its build time and parts, and its storage, loot and upgrade data.
	/// An item with a favor (gem) cost is bought with favor points; otherwise with cash.
	/// </summary>
	[System.Serializable]
	[ProtoContract]
	public class CellBoardItemMessage : ProtobufMessage, ICurrencyPurchasable
	{
		/// <summary>
		/// A Belsavel.Items.Category value, or one of the game's categories.
		/// </summary>
		[ProtoMember(1)]
		public int category;

		/// <summary>
		/// For a storage building, the storage type it holds; for a currency item, its
		/// CurrencyManager.CurrencyType.
		/// </summary>
		[ProtoMember(2)]
		public int subCategory;

		[ProtoMember(3)]
		public int minLevel;

		/// <summary>
		/// How many the user may own at once; 0 for no limit.
		/// </summary>
		[ProtoMember(4)]
		public int maxAllowed;

		/// <summary>
		/// The price in cash.
		/// </summary>
		[ProtoMember(5)]
		public int cost;

		/// <summary>
		/// The price in favor points (gems); above 0 it replaces the cash price.
		/// </summary>
		[ProtoMember(6)]
		public int favorCost;

		/// <summary>
		/// The cash paid back when the item is sold.
		/// </summary>
		[ProtoMember(7)]
		public int sellingPrice;

		/// <summary>
		/// The cash one batch of this item earns when served.
		/// </summary>
		[ProtoMember(8)]
		public int income;

		[ProtoMember(9)]
		public string thumbnail;

		/// <summary>
		/// The picture an interactive reward shows for the item; null to use the thumbnail.
		/// </summary>
		[ProtoMember(10)]
		public string interactiveThumbnail;

		/// <summary>
		/// The price before a sale; an item on sale costs less than this.
		/// </summary>
		[ProtoMember(11)]
		public int presaleCost;

		/// <summary>
		/// Seconds the item takes to build once constructed.
		/// </summary>
		[ProtoMember(12)]
		public int buildMaturity;

		/// <summary>
		/// The favor cost of finishing the building at once.
		/// </summary>
		[ProtoMember(13)]
		public int buildFertilizeCost;

		/// <summary>
		/// ItemFlags bits.
		/// </summary>
		[ProtoMember(14)]
		public int flags;

		/// <summary>
		/// Set for a storage building only.
		/// </summary>
		[ProtoMember(15)]
		public StorageItemMessage storage;

		/// <summary>
		/// Set for a loot item that is collected as a currency.
		/// </summary>
		[ProtoMember(16)]
		public RewardItemMessage rewardItem;

		[ProtoMember(17, Name = @"parts")]
		[SerializeField]
		private List<ItemMessage> _parts = null;

		[ProtoMember(18, Name = @"storageType")]
		[SerializeField]
		private int _storageType = 0;

		/// <summary>
		/// The name of the model prefab shown on the item's cell or wherever the item is shown;
		/// empty for an item with no model.
		/// </summary>
		[ProtoMember(19)]
		public string prefabName;

		/// <summary>
		/// The full type names of the components a cell holding this item gets (its cell
		/// behaviours), in the order they are added.
		/// </summary>
		[ProtoMember(20)]
		public List<string> cellBehaviours;

		/// <summary>
		/// The item this one becomes when upgraded; 0 at the top of its upgrade chain.
		/// </summary>
		[ProtoMember(21)]
		public int upgradeItemId;

		/// <summary>
		/// The parts needed to build the item; empty when it needs none.
		/// </summary>
		public List<ItemMessage> Parts
		{
			get
			{
				if (_parts == null)
				{
					_parts = new List<ItemMessage>();
				}
				return _parts;
			}
		}

		/// <summary>
		/// The storage type that holds the item when it is stored; 0 for none, so it takes no
		/// storage space.
		/// </summary>
		public int StorageType
		{
			get { return _storageType; }
		}

		public bool IsOnSale
		{
			get { return presaleCost > GetCurrencyCost(); }
		}

		public bool IsGround
		{
			get { return category == (int)Category.Ground; }
		}

		public bool IsWall
		{
			get { return category == (int)Category.Wall; }
		}

		public bool IsWallDeco
		{
			get { return category == (int)Category.WallDeco; }
		}

		public bool IsDoor
		{
			get { return category == (int)Category.Door; }
		}

		public bool IsStorage
		{
			get { return storage != null; }
		}

		public bool IsLoot
		{
			get { return (flags & ItemFlags.FLAG_LOOT) != 0; }
		}

		/// <summary>
		/// An item that cannot be stored stays on the board: a product of this kind stays on its
		/// cell instead of going to storage.
		/// </summary>
		public bool IsOnBoardItem
		{
			get { return (flags & ItemFlags.FLAG_STORABLE) == 0; }
		}

		#region ICurrencyPurchasable
		public CurrencyManager.CurrencyType GetCurrencyType()
		{
			return favorCost > 0 ? CurrencyManager.CurrencyType.FAVORPOINTS : CurrencyManager.CurrencyType.CASH;
		}

		public int GetCurrencyCost()
		{
			return favorCost > 0 ? favorCost : cost;
		}
		#endregion
	}
}
