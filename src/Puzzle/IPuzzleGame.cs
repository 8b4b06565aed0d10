/*
 * Holds a settable score calculator, sets up from level data and a board, makes moves and reports
 * whether moves remain.
 */
using Belsavel.Levels;

namespace Belsavel.Puzzle
{
	public interface IPuzzleGame
	{
		IScoreCalculator ScoreCalculator { get; set; }
		
		void SetupForLevel( ILevelDataMessage levelData, IPuzzleBoard board );
		void MakeMove();
		bool CanStillMakeMoves();
	}
}
