using Belsavel.Events;

namespace Belsavel.Tutorials.Actions
{
	/// <summary>
	/// Waits for the player to start the message's craft: its exit condition is met once a craft
	/// of that id starts (any craft when the message names none).
	/// </summary>
	public class TutorialActionStartCraft : TutorialAction, IEventListener
	{
		private int _craftId;
		private bool _craftStarted;

		public override void LoadFromMessage(TutorialActionMessage message)
		{
			_craftId = message.craftInfo != null ? message.craftInfo.craftId : 0;
			base.LoadFromMessage(message);
		}

		public override void OnActionStarted()
		{
			_craftStarted = false;
			AttachToEvents();
		}

		public override void OnActionEnded()
		{
			DetachFromEvents();
		}

		public override bool IsExitConditionMet()
		{
			return _craftStarted;
		}

		public void AttachToEvents()
		{
			EventManager.AttachListenerToEvent(StartCraftEvent.GetSharedEvent(), this);
		}

		public void OnEventReceived(IEvent eventReceived)
		{
			StartCraftEvent startCraftEvent = eventReceived as StartCraftEvent;
			if (startCraftEvent == null || (_craftId != 0 && startCraftEvent.CraftId != _craftId))
			{
				return;
			}
			_craftStarted = true;
			DetachFromEvents();
		}

		public void DetachFromEvents()
		{
			EventManager.DetachListenerForEvent(StartCraftEvent.GetSharedEvent(), this);
		}
	}
}
