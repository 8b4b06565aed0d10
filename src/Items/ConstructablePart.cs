/*
 * A construction requirement: one board item and the count needed. It measures what the player has
 * in board storage and derives what is missing and what buying it costs. It can grant the
 * shortfall or spend the full requirement. Item data such as unlock state, minimum level and favor
 * cost is looked up by id in CellBoardItemList.
 */
using System.Collections.Generic;
using Belsavel.Shop;
using Belsavel.CellBoard;
using UnityEngine;
using Belsavel.Events;

namespace Belsavel.Items
{
	public class ConstructablePart
	{
        protected int _partId;
        protected int _quantity;

        public ConstructablePart(int partId, int quantity)
		{
            _partId = partId;
			_quantity = quantity;
        }

        public int PartId
        {
            get { return _partId; }
        }

		public int QuantityNeeded
		{
			get { return _quantity; }
		}
		
		public bool HasEnoughQuantity
		{
			get { return QuantityMissing <= 0; }
		}

		public int QuantityMissing
		{
			// Clamped at zero: needing 5 while owning 7 gives 0, so HasEnoughQuantity is true.
			get { return Mathf.Max(0, QuantityNeeded - QuantityOwned); }
		}
		
		public virtual bool IsCurrency
		{
			get {return false;}
		}
		
        //
		// Overridable methods
        //
		
		public bool IsUnlocked
		{
			get 
			{
				ICellBoardItemMessage itemMessage = CellBoardItemList.Instance.LoadById(_partId);
				return itemMessage.IsUnlocked;
			}
		}
		
		public int MinLevel
		{
			get
			{ 
				ICellBoardItemMessage itemMessage = CellBoardItemList.Instance.LoadById(_partId);
				return itemMessage.CellBoardItem.minLevel;
			}
		}
		
		public virtual int QuantityOwned
		{
			get
			{
				return BoardStorageManager.Instance.GetNumberInStorage(_partId);
			}
		}
		
		public virtual int BuyNowFavorCost
		{
			get
			{
				ICellBoardItemMessage itemMessage = CellBoardItemList.Instance.LoadById(_partId);
				// Only the missing units are charged. A favorCost of 3 with 2 missing costs 6.
				return itemMessage.CellBoardItem.favorCost * QuantityMissing;
			}
		}

		public virtual IEnumerable<ItemMessage> PurchaseItemList
		{
			get
			{
				List<ItemMessage> itemList = new List<ItemMessage>();
				if(HasEnoughQuantity)
				{
					return itemList;
				}
	
				// The purchase entry asks for the full required quantity, not the shortfall.
				// Needing 5 while owning 3 yields one entry for 5.
				ItemMessage itemMessage = new ItemMessage(_partId, _quantity);
				itemList.Add(itemMessage);
				return itemList;
			}
		}

		public virtual void GrantAll()
		{
			if(QuantityMissing > 0)
			{
				// Read once so that storing the items and the broadcast event use the same count.
				int missing = QuantityMissing;
				BoardStorageManager.Instance.StoreBoardItem(PartId, missing, false);
				EventManager.BroadcastEvent(new GainItemEvent(PartId, missing));
			}
		}
		
		public virtual bool SpendAll()
		{
			// The full requirement is removed, and the result of UnstoreItem is returned.
			return BoardStorageManager.Instance.UnstoreItem(PartId, QuantityNeeded);
		}
	}
}
