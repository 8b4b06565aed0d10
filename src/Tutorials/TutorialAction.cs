namespace Belsavel.Tutorials
{
	/// <summary>
	/// Base of the tutorial actions: the delay and revert flag come from the message; an action is
	/// loaded and done at once unless it says otherwise.
	/// </summary>
	public abstract class TutorialAction : ITutorialAction
	{
		private int _delayMs;
		private bool _revertsOnEnded;

		public bool RevertsOnEnded
		{
			get { return _revertsOnEnded; }
		}

		public int DelayMs
		{
			get { return _delayMs; }
		}

		/// <summary>
		/// Overrides read their own fields, then call this.
		/// </summary>
		public virtual void LoadFromMessage(TutorialActionMessage message)
		{
			_delayMs = message.delayMs;
			_revertsOnEnded = message.revertsOnEnded;
		}

		public abstract void OnActionStarted();
		public abstract void OnActionEnded();

		public virtual bool IsExitConditionMet()
		{
			return true;
		}

		public virtual bool IsFinishedLoading()
		{
			return true;
		}
	}
}
