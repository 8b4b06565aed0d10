/*
 * Performs with pre-split command components, returning bool, and reports its command and
 * priority.
 */
namespace Belsavel.QuestActions
{
	public interface IQuestAction
	{
		bool Perform(string[] commandComponents);
		string GetCommand();
		QuestActionPriority GetPriority();
	}
}
