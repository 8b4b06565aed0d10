using System.Collections.Generic;

using Belsavel.Core.ChangeEvents;
using Belsavel.Shop;

namespace Belsavel.Items
{
	/// <summary>
	/// The parts one build, upgrade or craft needs, each counted against what the user owns. Buying
	/// the missing parts with favor points, granting them and spending them work over the whole
	/// list.
	/// </summary>
	public class ConstructablePartList : List<ConstructablePart>
	{
		/// <summary>
		/// Adds a part of an item; an item that stands for a currency becomes a currency part.
		/// </summary>
		public void AppendPart(int itemId, int quantity)
		{
			Add(ConstructablePartFactory.GetFactory().MakeConstructablePart(itemId, quantity));
		}

		/// <summary>
		/// Adds one part per item line; a null list adds none.
		/// </summary>
		public void AppendParts(IEnumerable<ItemMessage> parts)
		{
			if (parts == null)
			{
				return;
			}
			foreach (ItemMessage part in parts)
			{
				AppendPart(part.itemId, part.quantity);
			}
		}

		public void AppendCurrencyPart(CurrencyManager.CurrencyType currencyType, int quantity)
		{
			Add(ConstructablePartFactory.GetFactory().MakeConstructablePart(currencyType, quantity));
		}

		/// <summary>
		/// True while any part lacks quantity.
		/// </summary>
		public bool NeedsParts
		{
			get { return GetMissingParts().Count > 0; }
		}

		/// <summary>
		/// True when every part that lacks quantity is a currency part (and so when none lacks).
		/// </summary>
		public bool NeedsOnlyCurrency
		{
			get
			{
				foreach (ConstructablePart part in GetMissingParts())
				{
					if (!part.IsCurrency)
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool AllPartsUnlocked
		{
			get
			{
				foreach (ConstructablePart part in this)
				{
					if (!part.IsUnlocked)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// The favor cost of buying what is missing: the sum of the buy-now costs of the parts that
		/// lack quantity (a part with enough is left out, as a currency part's cost goes negative
		/// once more than enough is owned).
		/// </summary>
		public int BuyAllCost
		{
			get
			{
				int cost = 0;
				foreach (ConstructablePart part in GetMissingParts())
				{
					cost += part.BuyNowFavorCost;
				}
				return cost;
			}
		}

		/// <summary>
		/// The parts that lack quantity, in list order.
		/// </summary>
		public List<ConstructablePart> GetMissingParts()
		{
			return FindAll(part => !part.HasEnoughQuantity);
		}

		/// <summary>
		/// The change event of buying every missing part: each part's purchase list, item by item.
		/// Made before GrantAll, while the parts are still missing.
		/// </summary>
		public BuyAllItemsChangeEventMessage CreateBuyAllItemsChangeEventMessage(int eventSource)
		{
			var changeEvent = new BuyAllItemsChangeEventMessage(eventSource);
			foreach (ConstructablePart part in this)
			{
				foreach (ItemMessage item in part.PurchaseItemList)
				{
					changeEvent.itemIds.Add(item.itemId);
					changeEvent.quantities.Add(item.quantity);
				}
			}
			return changeEvent;
		}

		/// <summary>
		/// Gives the user every missing part.
		/// </summary>
		public void GrantAll()
		{
			foreach (ConstructablePart part in this)
			{
				part.GrantAll();
			}
		}

		/// <summary>
		/// Spends every part, only when none lacks quantity; false when something lacks or a part
		/// could not be spent.
		/// </summary>
		public bool SpendAll()
		{
			if (NeedsParts)
			{
				return false;
			}

			bool spent = true;
			foreach (ConstructablePart part in this)
			{
				spent &= part.SpendAll();
			}
			return spent;
		}
	}
}
