namespace Belsavel.Quests
{
	/// <summary>
	/// The kind of a quest task, by its wire number (the task's taskType in the quest data). Two
	/// instances with the same number are equal, so a task type read from data compares equal to
	/// the static member of the same number.
	/// </summary>
	public class QuestTaskType
	{
		// Shared task kinds; the game's own kinds are in AppQuestTaskType. The numbers are wire
		// values and must not change.
		public static readonly QuestTaskType QuestTaskNone = new QuestTaskType(0);
		public static readonly QuestTaskType QuestTaskStartCraft = new QuestTaskType(501);   // start any craft
		public static readonly QuestTaskType QuestTaskItemUpgrade = new QuestTaskType(502);   // upgrade an item
		public static readonly QuestTaskType QuestTaskSpendCoins = new QuestTaskType(503);   // spend coins on the quest
		public static readonly QuestTaskType QuestTaskSpendInventoryItems = new QuestTaskType(504);   // spend stored items on the quest

		private readonly int _type;

		public QuestTaskType(int type)
		{
			_type = type;
		}

		public static bool operator ==(QuestTaskType left, QuestTaskType right)
		{
			if (ReferenceEquals(left, right))
			{
				return true;
			}
			if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
			{
				return false;
			}
			return left._type == right._type;
		}

		public static bool operator !=(QuestTaskType left, QuestTaskType right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this == (obj as QuestTaskType);
		}

		public override int GetHashCode()
		{
			return _type;
		}
	}
}
