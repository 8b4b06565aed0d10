using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belsavel.QuestActions
{
	/// <summary>
	/// Runs the action of a quest task. An action string is a command and its arguments separated
	/// by ':' (for example "highLightItem:1001"); the command picks the IQuestAction classes of the
	/// game that answer to it, and they are tried in priority order (game-specific before shared)
	/// until one performs.
	/// </summary>
	public class QuestActionManager : Singleton<QuestActionManager>
	{
		#region Constants
		private static readonly char[] kSeparators = { ':' };
		#endregion

		#region Members
		private Dictionary<string, List<IQuestAction>> _actionsByCommand;
		#endregion

		#region Methods
		/// <summary>
		/// True when some action answers to the string's command.
		/// </summary>
		public bool IsValidAction(string action)
		{
			return ActionsFor(action).Count > 0;
		}

		/// <summary>
		/// Hands the split string (the command first) to the actions of its command; false when
		/// none performed.
		/// </summary>
		public bool PerformAction(string action)
		{
			foreach (IQuestAction questAction in ActionsFor(action))
			{
				if (questAction.Perform(action.Split(kSeparators)))
				{
					return true;
				}
			}
			Debug.LogWarning("No quest action performed: " + action);
			return false;
		}

		private List<IQuestAction> ActionsFor(string action)
		{
			List<IQuestAction> actions;
			if (string.IsNullOrEmpty(action) || !ActionsByCommand.TryGetValue(action.Split(kSeparators)[0].Trim(), out actions))
			{
				return new List<IQuestAction>();
			}
			return actions;
		}

		/// <summary>
		/// One instance of every concrete IQuestAction class of the game, by command, in priority
		/// order; found on first use.
		/// </summary>
		private Dictionary<string, List<IQuestAction>> ActionsByCommand
		{
			get
			{
				if (_actionsByCommand == null)
				{
					_actionsByCommand = typeof(IQuestAction).Assembly.GetTypes()
						.Where(type => typeof(IQuestAction).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null)
						.Select(type => (IQuestAction)Activator.CreateInstance(type))
						.GroupBy(questAction => questAction.GetCommand())
						.ToDictionary(group => group.Key, group => group.OrderBy(questAction => questAction.GetPriority()).ToList());
				}
				return _actionsByCommand;
			}
		}
		#endregion
	}
}
