/*
 * Answers discovery questions about crafts: whether a craft is a discovery craft, whether a recipe
 * is known or being discovered, and which recipe a discovery teaches. It keeps a reverse map from
 * taught recipe id to discovery craft id. That map is built in Awake and rebuilt whenever the game
 * context reports changed crafts. Each call reads craft definitions, item data, the
 * discovered-recipe model or the shared board. UnlockCraft marks a recipe as discovered in that
 * model.
 */
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.GameContext;


namespace Belsavel.Game
{
	public class DiscoveryManager : Singleton<DiscoveryManager> {
		void Awake()
		{
			RefreshCraftList();
			GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
		}

		protected override void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
			base.OnDestroy();
		}

		void HandleOnGameContextUpdated (Dictionary<string, object> updatedKeys)
		{
			if (updatedKeys.ContainsKey("Crafts")) {
				RefreshCraftList();
			}
		}

		/// <summary>
		/// Replaces the whole map; if two discovery crafts teach the same recipe, the one iterated
		/// last wins.
		/// </summary>
		private void RefreshCraftList() {
			_discoveryCrafts = new Dictionary<int, int>();
			foreach (AppCraftMessage craft in AppCraftList.Instance.Crafts) {
				if (craft.IsDiscoveryCraft()) {
					int discoveryCraftId = craft.discoveryCraftId;
					_discoveryCrafts[discoveryCraftId] = craft.BaseCraft.craftId;
				}
			}
		}

		#region API

		public bool IsDiscoveryCraft(int craftId) {
			AppCraftList crafts = AppCraftList.Instance;
			if (!crafts.ContainsKey(craftId)) return false;
			AppCraftMessage craft = crafts[craftId];
			return craft.IsDiscoveryCraft();
		}

		/// <summary>
		/// Recipes whose product is an ingredient item are always known; other recipes are only
		/// known when the discovery model holds true for them, and unknown craft ids are never
		/// known.
		/// </summary>
		public bool IsKnownRecipe(int craftId) {
			AppCraftList crafts = AppCraftList.Instance;
			AppItemList items = AppItemList.Instance;

			if (!crafts.ContainsKey(craftId)) return false;

			AppCraftMessage craft = crafts[craftId];
			int productItemId = craft.BaseCraft.product.itemId;
			if (items.ContainsKey(productItemId) && items[productItemId].IsIngredient) {
				return true;
			}

			DiscoveryGameContextModel discoveredCrafts = DiscoveryGameContextModel.Instance;
			if (!discoveredCrafts.ContainsKey(craftId)) return false;

			return discoveredCrafts[craftId];
		}

		/// <summary>
		/// In progress means at least one board cell currently holds this craft.
		/// </summary>
		public bool IsInProgress(int craftId) {
			AppCraftList crafts = AppCraftList.Instance;
			if (!crafts.ContainsKey(craftId)) return false;

			return SharedBoard.Instance.GetCellsWithCraftId(craftId).Length > 0;
		}

		/// <summary>
		/// A non-discovery craft returns itself, and a discovery craft returns the recipe it
		/// teaches; for example, a discovery craft 7 with discoveryCraftId 12 gives craft 12.
		/// Returns null when either id is unknown.
		/// </summary>
		public AppCraftMessage CraftLearnedByDiscovery(int sourceCraftId) {
			AppCraftList crafts = AppCraftList.Instance;
			if (!crafts.ContainsKey(sourceCraftId)) return null;

			AppCraftMessage craft = crafts[sourceCraftId];
			if (!IsDiscoveryCraft(sourceCraftId)) return craft;

			if (!crafts.ContainsKey(craft.discoveryCraftId)) return null;

			return crafts[craft.discoveryCraftId];
		}

		/// <summary>
		/// The reverse of CraftLearnedByDiscovery: it goes from a taught recipe id to the discovery
		/// craft that teaches it, using the map built in RefreshCraftList.
		/// </summary>
		public AppCraftMessage DiscoveryCraftForRecipe(int craftId) {
			if (!_discoveryCrafts.ContainsKey(craftId)) return null;

			int discoveryCraftId = _discoveryCrafts[craftId];
			AppCraftList crafts = AppCraftList.Instance;
			if (!crafts.ContainsKey(discoveryCraftId)) return null;

			return crafts.LoadById(discoveryCraftId);
		}

		public void UnlockCraft(int craftId) {
			DiscoveryGameContextModel.Instance[craftId] = true;
		}

		#endregion

		/// <summary>
		/// The key is the taught recipe's craft id, and the value is the id of the discovery craft
		/// that teaches it.
		/// </summary>
		private Dictionary<int, int> _discoveryCrafts;
	}
}
