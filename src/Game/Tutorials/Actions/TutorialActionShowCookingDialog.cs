/*
 * Opens the cooking dialog for the appliance on a configured cell. It lists only that appliance's
 * unlocked crafts, and every craft except the target is unselectable. LoadFromMessage must run
 * first to set the craft ID, the cell and the dialog info. OnActionStarted then builds the list,
 * presents the view immediately and starts the auto-advance timer. Loading finishes once the view
 * is shown, and the dialog info, which gets this object as its data source, decides the exit
 * condition.
 */
namespace Belsavel.Game.Tutorials.Actions
{
	using System.Collections.Generic;
	using Belsavel.Core;
	using Belsavel.CellBoard;
	using Belsavel.Tutorials;

	public class TutorialActionShowCookingDialog : TutorialAction, ITutorialActionDialogDataSource
	{
		protected int _craftId;

		private TutorialActionCellInfo _cellInfo = default(TutorialActionCellInfo);
		private TutorialActionDialogInfo _dialogInfo = default(TutorialActionDialogInfo);

		protected CookingCellBehaviour _cookingBehaviour;
		protected CookingViewController _cookingViewController;

		/// <summary>
		/// These properties, and IsFinishedLoading, use _cookingViewController. It is null until
		/// OnActionStarted gets past its early returns (no cell, no cooking behaviour or an unknown
		/// craft).
		/// </summary>
		public bool IsViewShown {
			get { return this._cookingViewController.IsViewShown; }
		}

		public bool IsViewDismissed {
			get { return this._cookingViewController.IsViewDismissed; }
		}

		public TutorialActionShowCookingDialog()
		{
		}

		public override void OnActionStarted()
		{
			Cell cell = this._cellInfo.GetCell();

			if (cell == null) return;

			this._cookingBehaviour = cell.GetComponent<CookingCellBehaviour>();

			if (this._cookingBehaviour == null) return;

			// The craft is only checked for existence here; an unknown ID stops before any view is
			// presented.
			var craft = Singleton<AppCraftList>.Instance.LoadById(this._craftId);
			if(craft == null)
				return;

			List<AppCraftMessage> tutorialCraftList = MakeTutorialCraftList(this._cookingBehaviour);
			
			// This is the target craft's position in the filtered list, or -1 if the craft is
			// locked or not offered by this appliance. The value is passed to the view controller.
			int index = tutorialCraftList.FindIndex((craftMsg) =>
			            {
				return craftMsg.BaseCraft.craftId == this._craftId;
			});

			// The two handlers below are passed as callbacks, and the third callback does nothing.
			this._cookingViewController = new CookingViewController(tutorialCraftList, this.OnStartCraftPressed, this.OnLearnCraftPressed, () => { }, index, false);
			CookingViewController.Present(this._cookingViewController, Belsavel.UI.ViewPresentation.Immediate);

			this._dialogInfo.StartAutoAdvanceTimer();

		}

		public override void OnActionEnded()
		{
		}

		public override bool IsExitConditionMet() {
			return this._dialogInfo.IsExitConditionMet();
		}

		public override bool IsFinishedLoading() {
			return this._cookingViewController.IsViewShown;
		}

		public override void LoadFromMessage(TutorialActionMessage message)
		{
			// A message without craftInfo leaves the craft ID at 0.
			this._craftId = message.craftInfo != null ? message.craftInfo.craftId : 0;
			this._cellInfo = new TutorialActionCellInfo(message);

			this._dialogInfo = new TutorialActionDialogInfo(message, this);

			base.LoadFromMessage(message);
		}

		bool OnStartCraftPressed(int craftId) {
			// Only the target craft starts, on the tutorial's appliance.
			return craftId == this._craftId && this._cookingBehaviour.StartCraft(craftId);
		}

		/// <summary>
		/// Learning is refused for every craft during this tutorial step.
		/// </summary>
		bool OnLearnCraftPressed(int craftId) {
			return false;
		}

		List<AppCraftMessage> MakeTutorialCraftList(CookingCellBehaviour cookingBehaviour)
		{
			List<AppCraftMessage> fullList = Singleton<ApplianceCraftList>.Instance.GetCraftListForApplianceType(cookingBehaviour.GetApplianceType());

			
			List<AppCraftMessage> tutorialCraftList = new List<AppCraftMessage>();

			// Locked crafts are dropped, and the rest keep their order. For example, with crafts 3
			// (the target), 5 and a locked 7, the result is [3, 5], with 5 unselectable, and the
			// index found above is 0.
			foreach (var craftMsg in fullList)
			{
				if (!craftMsg.IsUnlocked())
				{
					continue;
				}

				AppCraftMessage clonedCraft = craftMsg.Clone();
				if (craftMsg.BaseCraft.craftId != this._craftId)
				{
					clonedCraft.IsSelectionEnabled = false;
				}

				tutorialCraftList.Add(clonedCraft);
			}

			return tutorialCraftList;
		}
	}
}
