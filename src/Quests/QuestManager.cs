using System.Collections.Generic;
using Belsavel.Core.GameContext;

namespace Belsavel.Quests
{
	/// <summary>
	/// Keeps the game's quests. Initialize (called by SharedInit before the offline cache or the
	/// login fills the game context) starts listening to game-context updates; each update that
	/// carries the "Quests" model replaces the quest map, the quest definitions by quest id.
	/// </summary>
	public class QuestManager : Singleton<QuestManager>
	{
		#region Constants
		private const string kQuestsName = "Quests";
		#endregion

		#region Members
		private Dictionary<int, QuestMessage> _questDefinitions = new Dictionary<int, QuestMessage>();
		#endregion

		#region Methods
		/// <summary>
		/// Safe to call again (a second start reloads the login scene while this object lives on):
		/// the handler is attached once.
		/// </summary>
		public void Initialize()
		{
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
			GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
		}

		protected override void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
			base.OnDestroy();
		}

		private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
		{
			if (!updatedKeys.ContainsKey(kQuestsName))
			{
				return;
			}
			QuestMapMessage quests = updatedKeys[kQuestsName] as QuestMapMessage;
			_questDefinitions = (quests != null) ? quests.data : new Dictionary<int, QuestMessage>();
		}
		#endregion
	}
}
