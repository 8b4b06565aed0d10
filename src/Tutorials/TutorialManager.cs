using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Belsavel.Core.ChangeEvents;
using Belsavel.Tutorials.Actions;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// Plays tutorials from the game context ("Tutorials") and keeps the user's progress on them
	/// ("TutorialProgress"): a completed or skipped tutorial does not play again, and a started one
	/// resumes at its last checkpoint step. Progress is saved, and sent as a change event, when a
	/// tutorial starts, reaches a checkpoint, completes or is skipped. One tutorial plays at a
	/// time; a step whose action fails skips the tutorial.
	/// </summary>
	public class TutorialManager : Singleton<TutorialManager>
	{
		#region Members
		private Tutorial _tutorial;
		private Dictionary<string, Type> _actionTypes;
		#endregion

		#region Methods
		/// <summary>
		/// Does nothing while a tutorial plays, for an id the game context does not have, or for a
		/// tutorial already completed or skipped.
		/// </summary>
		public void PlayTutorial(int tutorialId)
		{
			if (_tutorial != null && _tutorial.IsPlaying())
			{
				return;
			}
			TutorialMessage data = Singleton<TutorialDictionary>.Instance[tutorialId];
			if (data == null)
			{
				Debug.LogWarning("No tutorial " + tutorialId + " in the game context");
				return;
			}
			TutorialProgressMessage progress = Singleton<TutorialProgressDictionary>.Instance[tutorialId];
			if (progress != null && (progress.state == TutorialProgressState.Completed || progress.state == TutorialProgressState.Skipped))
			{
				return;
			}

			_tutorial = MakeTutorial(data);
			_tutorial.TutorialAdvancedToStep += HandleTutorialAdvancedToStep;
			_tutorial.TutorialComplete += HandleTutorialComplete;
			_tutorial.TutorialSkipped += HandleTutorialSkipped;

			if (progress != null && progress.stepId != 0 && _tutorial.PlayFromStep(progress.stepId))
			{
				return;
			}
			SaveProgress(tutorialId, TutorialProgressState.Started, 0);
			_tutorial.Play();
		}

		private void Update()
		{
			if (_tutorial == null || !_tutorial.IsPlaying())
			{
				return;
			}
			try
			{
				_tutorial.Update();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				_tutorial.Skip();
			}
		}

		protected override void OnDestroy()
		{
			if (_tutorial != null)
			{
				_tutorial.Stop();
			}
			base.OnDestroy();
		}

		private void HandleTutorialAdvancedToStep(ITutorial tutorial, ITutorialStep step)
		{
			if (step.IsCheckpoint)
			{
				SaveProgress(tutorial.TutorialId, TutorialProgressState.Started, step.StepId);
			}
		}

		private void HandleTutorialComplete(ITutorial tutorial)
		{
			SaveProgress(tutorial.TutorialId, TutorialProgressState.Completed, 0);
		}

		private void HandleTutorialSkipped(ITutorial tutorial)
		{
			SaveProgress(tutorial.TutorialId, TutorialProgressState.Skipped, 0);
		}

		private void SaveProgress(int tutorialId, TutorialProgressState state, int stepId)
		{
			Singleton<TutorialProgressDictionary>.Instance.SetProgress(tutorialId, state, stepId);
			ChangeEventController.Instance.AddChangeEvent(new TutorialProgressChangeEventMessage(tutorialId, state, stepId));
		}

		private Tutorial MakeTutorial(TutorialMessage data)
		{
			Tutorial tutorial = new Tutorial(data.tutorialId);
			if (data.actions != null)
			{
				foreach (TutorialActionMessage actionMessage in data.actions)
				{
					tutorial.AddAction(MakeAction(actionMessage));
				}
			}
			if (data.steps != null)
			{
				foreach (TutorialStepMessage stepMessage in data.steps)
				{
					TutorialStep step = new TutorialStep(stepMessage);
					if (stepMessage.actions != null)
					{
						foreach (TutorialActionMessage actionMessage in stepMessage.actions)
						{
							step.AddAction(MakeAction(actionMessage));
						}
					}
					tutorial.AddStep(step);
				}
			}
			return tutorial;
		}

		/// <summary>
		/// The action class the message names, loaded from it; an unknown name gives an action
		/// that does nothing.
		/// </summary>
		private ITutorialAction MakeAction(TutorialActionMessage message)
		{
			Type type;
			ITutorialAction action;
			if (message.type != null && ActionTypes.TryGetValue(message.type, out type))
			{
				action = (ITutorialAction)Activator.CreateInstance(type);
			}
			else
			{
				Debug.LogWarning("Unknown tutorial action " + message.type);
				action = new NullTutorialAction();
			}
			action.LoadFromMessage(message);
			return action;
		}

		/// <summary>
		/// The game's concrete tutorial action classes by short and full name; found on first use.
		/// </summary>
		private Dictionary<string, Type> ActionTypes
		{
			get
			{
				if (_actionTypes == null)
				{
					_actionTypes = new Dictionary<string, Type>();
					IEnumerable<Type> types = typeof(ITutorialAction).Assembly.GetTypes()
						.Where(type => typeof(ITutorialAction).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);
					foreach (Type type in types)
					{
						_actionTypes[type.Name] = type;
						_actionTypes[type.FullName] = type;
					}
				}
				return _actionTypes;
			}
		}
		#endregion
	}
}
