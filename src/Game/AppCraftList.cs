/*
 * Groups appliance recipes by appliance type so they can be looked up by type. ApplianceCraftList
 * rebuilds these groups in ReloadData from the filtered craft list. It keeps only visible
 * appliance crafts whose product resolves to an item with appliance data, then sorts each group
 * using AppCraftMessage ordering. GetCraftListForApplianceType reads the groups and returns an
 * empty list for any type that has no crafts.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Crafting;
using Belsavel.Loot;
using ProtoBuf;

namespace Belsavel.Game {
  public class AppCraftList : BaseCraftList<AppCraftMessage, AppCraftList> { }

	public class ApplianceCraftList : FilteredCraftList<ApplianceCraftList> {
    protected override void ReloadData() {
			// Cleared first so that a reload replaces the previous grouping instead of adding to
			// it.
			_applianceCraftLists.Clear();

			foreach (AppCraftMessage craft in GetFilteredCraftList()) {
				if (!craft.HasProduct()) continue;
				if (!craft.IsApplianceCraft()) continue;
				if (craft.isHidden) continue;
				AppItemMessage appItem = AppItemList.Instance.LoadById(craft.BaseCraft.product.itemId);
				if (appItem == null) continue;
        ApplianceItemMessage appliance = appItem.ApplianceItem;
				if (appliance == null) continue;

				int key = (int)appliance.ApplianceType;
				if (!_applianceCraftLists.ContainsKey(key))
					_applianceCraftLists.Add(key, new List<AppCraftMessage>());
				_applianceCraftLists[key].Add(craft);
			}

			foreach (List<AppCraftMessage> craftList in _applianceCraftLists.Values) {
				craftList.Sort ();
			}
		}

		private Dictionary<int, List<AppCraftMessage>> _applianceCraftLists =
			new Dictionary<int, List<AppCraftMessage>>();

		/// <summary>
		/// Returns the stored list itself, not a copy; a type with no crafts gets a new empty list
		/// on each call.
		/// </summary>
		public List<AppCraftMessage> GetCraftListForApplianceType(ApplianceType applianceType) {
			if (_applianceCraftLists.ContainsKey((int) applianceType))
				return _applianceCraftLists[(int) applianceType];
			else
				return new List<AppCraftMessage>();
		}
	}
}
