/*
 * Presents the grocer dialog for a configured cell and acts as the dialog's inventory data source.
 * The grocer list it serves holds only unlocked ingredients, and every ingredient except the
 * tutorial's is unselectable. LoadFromMessage sets the cell and dialog info. OnActionStarted
 * builds a GrocerInventoryModel, presents the view, starts the auto-advance timer and listens for
 * CollectIngredientEvent. The first such event records a purchase, which turns on
 * ShouldShowCloseButton, refreshes the view and stops listening.
 */
namespace Belsavel.Game.Tutorials.Actions {
	using System;
	using System.Collections.Generic;
	using Belsavel.Core;
	using Belsavel.CellBoard;
	using Belsavel.Tutorials;
	using Belsavel.Events;
	using UnityEngine;

	public class TutorialActionShowGrocerDialog : TutorialAction, IGrocerInventoryDataSource, IEventListener, ITutorialActionDialogDataSource
	{
		private TutorialActionCellInfo _cellInfo = default(TutorialActionCellInfo);
		private TutorialActionDialogInfo _dialogInfo = default(TutorialActionDialogInfo);

		private ResourceShopBehaviour _grocerBehaviour; 
		private GrocerViewController _grocerViewController;

		private GrocerInventoryModel _model;

		/// <summary>
		/// This stays false until a CollectIngredientEvent arrives, and nothing here sets it back.
		/// </summary>
		private bool _hasPurchasedIngredient;
		public bool ShouldShowCloseButton
		{
			get { return this._hasPurchasedIngredient; }
		}

		public TutorialActionShowGrocerDialog()
		{
		}

		public override void OnActionStarted()
		{
			Cell cell = this._cellInfo.GetCell();

			if (cell == null) return;

			this._grocerBehaviour = cell.GetComponent<ResourceShopBehaviour>();

			if (this._grocerBehaviour == null) return;

			// The storage queries and every fallback in LoadGrocerModel use _model, so they
			// require OnActionStarted to have reached this line.
			this._model = new GrocerInventoryModel(this._grocerBehaviour.CellId, this._grocerBehaviour.ItemId);

			this._grocerViewController = new GrocerViewController(this, this._model);

			GrocerViewController.Present(this._grocerViewController, Belsavel.UI.ViewPresentation.Immediate);

			this._dialogInfo.StartAutoAdvanceTimer();

			// Listening starts only after the view is presented; the early returns above attach no
			// listener.
			this.AttachToEvents ();
		}

		public override void OnActionEnded()
		{
		}

		public override bool IsFinishedLoading() {
			return this._grocerViewController.IsViewShown;
		}

		public override bool IsExitConditionMet() {
			return this._dialogInfo.IsExitConditionMet();
		}

		public override void LoadFromMessage(TutorialActionMessage message)
		{
			this._cellInfo = new TutorialActionCellInfo(message);

			this._dialogInfo = new TutorialActionDialogInfo(message, this);

			base.LoadFromMessage(message);
		}

		public int GetStorageCapacity()
		{
			return this._model.GetStorageCapacity();
		}
		
		public bool IsStorageOverCapacity()
		{
			return this._model.IsStorageOverCapacity();
		}

		public int GetCurrentStorageCount()
		{
			return this._model.GetCurrentStorageCount();
		}
		
		public StorageCellBehaviour GetStorageCellBehaviour()
		{
			// N/A
			return null;
		}

		/// <summary>
		/// Builds the tutorial-only list when the cell, the item from the cell info, the grocer
		/// behaviour and its user grocer entry all exist. If any of them is missing, it falls back
		/// to the model's normal inventory for the given index. The tutorial path ignores the
		/// index.
		/// </summary>
		public GrocerElementInventoryModel LoadGrocerModel(int index)
		{
			Cell cell = this._cellInfo.GetCell();
			if (cell == null) 
				return this._model.LoadGrocerModel(index);

			int itemId = this._cellInfo.ItemId;
			var itemMessage = AppItemMessage.LoadById(itemId);
			if (itemMessage == null)
				return this._model.LoadGrocerModel(index);

			// This refreshes _grocerBehaviour from the cell on each call, replacing whatever
			// OnActionStarted stored.
			this._grocerBehaviour = cell.GetComponent<ResourceShopBehaviour>();
			if (this._grocerBehaviour == null)
				return this._model.LoadGrocerModel(index);

			int grocerItemId = this._grocerBehaviour.ItemId;
			if (!Singleton<UserGrocerItemDictionary>.Instance.ContainsKey(grocerItemId))
				return this._model.LoadGrocerModel(index);

			int grocerType = this._grocerBehaviour.GrocerModel.CurrentGrocerModel.GrocerType;
			List<GrocerItem> tutorialItemList = MakeTutorialGrocerItemList(grocerItemId, grocerType);

			var grocerModel = new GrocerElementInventoryModel(tutorialItemList, cell.CellId, cell.ItemId);
			grocerModel.ShouldShowUpgradeContainer = false;
			return grocerModel;
		}

		/// <summary>
		/// The tutorial offers exactly one shop, at index 0.
		/// </summary>
		public int NumOfAvailableShops
		{
			get { return 1; }
		}

		public int CurrentShopIndex
		{
			get { return 0; }
		}

		/// <summary>
		/// Ingredients with no user entry, or still locked, are skipped, and the list is then
		/// sorted with the inventory model's comparer. For example, if the tutorial item is 12 and
		/// ingredients 12 and 15 are unlocked, both are kept but only 12 stays selectable.
		/// </summary>
		List<GrocerItem> MakeTutorialGrocerItemList(int grocerItemId, int grocerType)
		{
			List<GrocerItem> result = new List<GrocerItem>();

			var ingredients = Singleton<AppItemList>.Instance.GetIngredientsForGrocer (grocerType);
			foreach (var ingredient in ingredients) {
				int ingredientItemId = ingredient.BaseItem.itemId;
				UserGrocerItemMessage userItemMessage = Singleton<UserGrocerItemDictionary>.Instance[grocerItemId, ingredientItemId];
				if (userItemMessage == null)
					continue;

				GrocerItem userItem = new GrocerItem (ingredient, userItemMessage);
				if (!userItem.IsUnlocked)
					continue;

				if (ingredientItemId != this._cellInfo.ItemId) {
					userItem.IsSelectionEnabled = false;
				}

				result.Add(userItem);
			}

			result.Sort(GrocerElementInventoryModel.ItemListCompare);

			return result;
		}

		/// <summary>
		/// Like IsFinishedLoading, these use the view controller, so OnActionStarted must have
		/// presented it first.
		/// </summary>
		public bool IsViewShown {
			get { return this._grocerViewController.IsViewShown; }
		}

		public bool IsViewDismissed {
			get { return this._grocerViewController.IsViewDismissed; }
		}

		public void AttachToEvents()
		{
			EventManager.AttachListenerToEvent (CollectIngredientEvent.GetSharedEvent (), this);
		}

		public void OnEventReceived(IEvent eventReceived)
		{
			// Other event types are ignored and leave the listener attached.
			CollectIngredientEvent evt = eventReceived as CollectIngredientEvent;
			if (evt == null)
				return;

			this._hasPurchasedIngredient = true;
			this._grocerViewController.RefreshView();

			// Because the listener detaches after the first purchase, later collections neither
			// refresh the view nor touch the flag again.
			this.DetachFromEvents();
		}

		public void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(CollectIngredientEvent.GetSharedEvent(), this);
		}
	}
}
