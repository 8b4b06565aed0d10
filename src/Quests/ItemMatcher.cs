using Belsavel.Core;

namespace Belsavel.Quests
{
	/// <summary>
	/// A quest task criterion on one item id: it matches an item matchable (an event or a
	/// purchase) that names the same id.
	/// </summary>
	public class ItemMatcher : IRequirementMatcher
	{
		private int _itemId;

		public ItemMatcher(int itemId)
		{
			_itemId = itemId;
		}

		/// <summary>
		/// The item id the criterion names.
		/// </summary>
		public int GetValueToCompare()
		{
			return _itemId;
		}

		/// <summary>
		/// An item id alone names nothing that holds by itself, so without a matchable there is no
		/// match.
		/// </summary>
		public bool Matches()
		{
			return false;
		}

		public bool Matches(IMatchable matchable)
		{
			IItemMatchable item = matchable as IItemMatchable;
			return item != null && item.ItemId == _itemId;
		}
	}
}
