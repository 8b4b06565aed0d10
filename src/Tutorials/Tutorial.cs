using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// Plays its steps in order, driven by Update (TutorialManager calls it every frame): each
	/// step is entered after its delay, updated until it is finished, then exited. The tutorial's
	/// own actions start when it starts playing and, when they revert, end when it stops, is
	/// skipped or completes.
	/// </summary>
	public class Tutorial : ITutorial
	{
		#region Delegates/Events
		public event Action<ITutorial, ITutorialStep> TutorialAdvancedToStep = delegate { };
		public event Action<ITutorial> TutorialSkipped = delegate { };
		public event Action<ITutorial> TutorialComplete = delegate { };
		#endregion

		#region Members
		private int _tutorialId;
		private List<ITutorialStep> _steps = new List<ITutorialStep>();
		private List<ITutorialAction> _actions = new List<ITutorialAction>();
		private bool _isPlaying;
		private int _stepIndex;
		private bool _isStepEntered;
		private float _stepReachedTime;
		#endregion

		#region Constructors
		public Tutorial(int tutorialId)
		{
			_tutorialId = tutorialId;
		}
		#endregion

		#region ITutorial
		public int TutorialId
		{
			get { return _tutorialId; }
		}

		public void Play()
		{
			PlayFromIndex(0);
		}

		public bool PlayFromStep(int stepId)
		{
			int index = _steps.FindIndex(step => step.StepId == stepId);
			if (index < 0)
			{
				return false;
			}
			PlayFromIndex(index);
			return true;
		}

		/// <summary>
		/// Leaves the current step and ends the tutorial's actions, without completing.
		/// </summary>
		public void Stop()
		{
			End();
		}

		public void AddStep(ITutorialStep step)
		{
			_steps.Add(step);
		}

		public void AddAction(ITutorialAction action)
		{
			_actions.Add(action);
		}

		public bool IsPlaying()
		{
			return _isPlaying;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Runs the current step one frame: enters it once its delay has passed, updates it, and
		/// moves to the next step (or completes) when it is finished.
		/// </summary>
		public void Update()
		{
			if (!_isPlaying)
			{
				return;
			}
			ITutorialStep step = _steps[_stepIndex];
			if (!_isStepEntered)
			{
				if (Time.time - _stepReachedTime < step.Delay)
				{
					return;
				}
				_isStepEntered = true;
				step.OnStepEnter();
			}
			step.OnUpdate();
			if (step.IsFinished())
			{
				step.OnStepExit();
				_isStepEntered = false;
				AdvanceToIndex(_stepIndex + 1);
			}
		}

		/// <summary>
		/// Ends the tutorial without completing it, as a skipped one.
		/// </summary>
		public void Skip()
		{
			if (!_isPlaying)
			{
				return;
			}
			End();
			TutorialSkipped(this);
		}

		private void PlayFromIndex(int index)
		{
			if (_isPlaying)
			{
				return;
			}
			_isPlaying = true;
			foreach (ITutorialAction action in _actions)
			{
				action.OnActionStarted();
			}
			AdvanceToIndex(index);
		}

		private void AdvanceToIndex(int index)
		{
			_stepIndex = index;
			if (_stepIndex >= _steps.Count)
			{
				End();
				TutorialComplete(this);
				return;
			}
			_stepReachedTime = Time.time;
			TutorialAdvancedToStep(this, _steps[_stepIndex]);
		}

		private void End()
		{
			if (!_isPlaying)
			{
				return;
			}
			_isPlaying = false;
			if (_isStepEntered)
			{
				_isStepEntered = false;
				_steps[_stepIndex].OnStepExit();
			}
			foreach (ITutorialAction action in _actions)
			{
				if (action.RevertsOnEnded)
				{
					action.OnActionEnded();
				}
			}
		}
		#endregion
	}
}
