using UnityEngine;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// When a dialog action lets its step go on: once the player has closed the dialog, or, when
	/// the message sets an auto-advance delay, that many seconds after the timer started (the
	/// dialog then stays open into the next step).
	/// </summary>
	public struct TutorialActionDialogInfo
	{
		private float _autoAdvanceDelay;
		private ITutorialActionDialogDataSource _dataSource;
		private bool _timerStarted;
		private float _timerStartTime;

		public TutorialActionDialogInfo(TutorialActionMessage message, ITutorialActionDialogDataSource dataSource)
		{
			_autoAdvanceDelay = message.autoAdvanceDelay;
			_dataSource = dataSource;
			_timerStarted = false;
			_timerStartTime = 0f;
		}

		/// <summary>
		/// Called once the dialog is presented.
		/// </summary>
		public void StartAutoAdvanceTimer()
		{
			_timerStarted = true;
			_timerStartTime = Time.time;
		}

		public bool IsExitConditionMet()
		{
			if (_autoAdvanceDelay > 0f && _timerStarted && Time.time - _timerStartTime >= _autoAdvanceDelay)
			{
				return true;
			}
			return _dataSource != null && _dataSource.IsViewDismissed;
		}
	}
}
