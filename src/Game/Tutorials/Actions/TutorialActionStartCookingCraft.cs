/*
 * Unlocks a craft through the discovery manager, then hands start, end, loading and exit checks to
 * an inner TutorialActionStartCraft built from the same message.
 */
namespace Belsavel.Game.Tutorials.Actions {
	using Belsavel.Tutorials;
	using Belsavel.Tutorials.Actions;

	public class TutorialActionStartCookingCraft : TutorialAction
	{
		protected int _craftId;
		/// <summary>
		/// This starts as a null action, so the delegating methods work before LoadFromMessage
		/// replaces it.
		/// </summary>
		private ITutorialAction _startCraftAction = new NullTutorialAction();

		public TutorialActionStartCookingCraft()
		{
		}

		public override void OnActionStarted()
		{
			// The craft is unlocked before the inner start action runs.
			Singleton<DiscoveryManager>.Instance.UnlockCraft(this._craftId);
			this._startCraftAction.OnActionStarted();
		}

		public override void OnActionEnded()
		{
			this._startCraftAction.OnActionEnded();
		}

		public override bool IsExitConditionMet() {
			return this._startCraftAction.IsExitConditionMet();
		}

		public override bool IsFinishedLoading() {
			return this._startCraftAction.IsFinishedLoading();
		}

		public override void LoadFromMessage(TutorialActionMessage message)
		{
			this._craftId = message.craftInfo != null ? message.craftInfo.craftId : 0;
			this._startCraftAction = new TutorialActionStartCraft ();
			this._startCraftAction.LoadFromMessage (message);

			base.LoadFromMessage(message);
		}
	}
}
