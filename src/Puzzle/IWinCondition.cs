/*
 * Win condition that can complete its goal, report reaching it, and reset.
 */
namespace Belsavel.Puzzle
{
	public interface IWinCondition
	{
		void CompleteGoal();
		bool ReachedGoal();
		void Reset();
	}
}
