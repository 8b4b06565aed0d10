namespace Belsavel.Quests
{
	/// <summary>
	/// The order of quests in the quest log and of queued quest intros: tutorial quests first, then
	/// guided ones, then quests not yet seen, then higher display priority, then lower id. A null
	/// quest goes last.
	/// </summary>
	public static class QuestInterfaceComparer
	{
		public static int QuestInterfaceCompare(IQuest left, IQuest right)
		{
			if (ReferenceEquals(left, right))
			{
				return 0;
			}
			if (left == null)
			{
				return 1;
			}
			if (right == null)
			{
				return -1;
			}
			int result = right.IsTutorial.CompareTo(left.IsTutorial);
			if (result == 0)
			{
				result = right.IsGuided.CompareTo(left.IsGuided);
			}
			if (result == 0)
			{
				result = right.IsNew.CompareTo(left.IsNew);
			}
			if (result == 0)
			{
				result = right.DisplayOrderFlag.CompareTo(left.DisplayOrderFlag);
			}
			if (result == 0)
			{
				result = left.Id.CompareTo(right.Id);
			}
			return result;
		}
	}
}
