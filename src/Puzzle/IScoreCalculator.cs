/*
 * Settable int score, read-only star count, and a Destroy call.
 */
namespace Belsavel.Puzzle
{
	public interface IScoreCalculator
	{
		int Score { get; set; }
		int Stars { get; }
		
		void Destroy();
	}
}
