namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The quest definitions model (property "Quests"); QuestManager builds its quests from the
	/// value each update carries, and QuestProgressDictionary holds the user's progress on them.
	/// </summary>
	public class QuestDictionary : GameContextModel<QuestMapMessage, QuestDictionary>
	{
	}
}
