using System.Collections.Generic;
using UnityEngine;
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// One step of a tutorial. On enter it shows the guide with the step's words, points the arrow
	/// at the step's cell and starts each action once its delay has passed; it is finished when
	/// every action has started, finished loading and met its exit condition. On exit it removes
	/// the guide and the arrow and ends the actions that revert.
	/// </summary>
	public class TutorialStep : ITutorialStep, ITutorialGuideDialogDataSource
	{
		#region Members
		private TutorialStepMessage _data;
		private List<ITutorialAction> _actions = new List<ITutorialAction>();
		private List<ITutorialAction> _waitingActions = new List<ITutorialAction>();
		/// <summary>
		/// Actions that have reported finished loading once; a dialog that loaded and was then
		/// closed stays loaded.
		/// </summary>
		private HashSet<ITutorialAction> _loadedActions = new HashSet<ITutorialAction>();
		private float _enterTime;
		private TutorialGuideDialogViewController _guideDialog;
		private GameActionHighlightTransform _arrow;
		#endregion

		#region Constructors
		public TutorialStep(TutorialStepMessage data)
		{
			_data = data;
		}
		#endregion

		#region ITutorialStep
		public int StepId
		{
			get { return _data.stepId; }
		}

		public float Delay
		{
			get { return _data.delay; }
		}

		public bool IsCheckpoint
		{
			get { return _data.isCheckpoint; }
		}

		public bool IsFinished()
		{
			if (_waitingActions.Count > 0)
			{
				return false;
			}
			foreach (ITutorialAction action in _actions)
			{
				if (!_loadedActions.Contains(action))
				{
					if (!action.IsFinishedLoading())
					{
						return false;
					}
					_loadedActions.Add(action);
				}
				if (!action.IsExitConditionMet())
				{
					return false;
				}
			}
			return true;
		}

		public void OnStepEnter()
		{
			_enterTime = Time.time;
			_waitingActions = new List<ITutorialAction>(_actions);
			_loadedActions.Clear();
			if (!string.IsNullOrEmpty(_data.dialogText))
			{
				_guideDialog = new TutorialGuideDialogViewController(this);
				_guideDialog.Show();
			}
			Cell arrowCell = _data.arrowCellId != 0 ? Cell.GetCellWithCellId(_data.arrowCellId) : null;
			if (arrowCell != null)
			{
				_arrow = new GameActionHighlightTransform(arrowCell.transform, false);
				_arrow.Execute();
			}
			StartDueActions();
		}

		public void OnUpdate()
		{
			StartDueActions();
		}

		public void OnStepExit()
		{
			if (_guideDialog != null)
			{
				_guideDialog.Hide();
				_guideDialog = null;
			}
			if (_arrow != null)
			{
				_arrow.Undo();
				_arrow = null;
			}
			foreach (ITutorialAction action in _actions)
			{
				if (action.RevertsOnEnded && !_waitingActions.Contains(action))
				{
					action.OnActionEnded();
				}
			}
			_waitingActions.Clear();
		}

		public void AddAction(ITutorialAction action)
		{
			_actions.Add(action);
		}
		#endregion

		#region ITutorialGuideDialogDataSource
		public string CharacterImageName
		{
			get { return _data.characterImageName; }
		}

		public string DialogText
		{
			get { return _data.dialogText; }
		}

		public Vector3 BubbleOffset
		{
			get
			{
				float[] offset = _data.bubbleOffset;
				if (offset == null || offset.Length < 2)
				{
					return Vector3.zero;
				}
				return new Vector3(offset[0], offset[1], offset.Length > 2 ? offset[2] : 0f);
			}
		}

		public Direction BubbleDirection
		{
			get { return (Direction)_data.bubbleDirection; }
		}

		public Anchor BubbleAnchor
		{
			get { return (Anchor)_data.bubbleAnchor; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Starts, in order, the waiting actions whose delay has passed since the step began.
		/// </summary>
		private void StartDueActions()
		{
			float elapsedMs = (Time.time - _enterTime) * 1000f;
			foreach (ITutorialAction action in _waitingActions.ToArray())
			{
				if (action.DelayMs <= elapsedMs)
				{
					_waitingActions.Remove(action);
					action.OnActionStarted();
				}
			}
		}
		#endregion
	}
}
