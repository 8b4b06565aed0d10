/*
 * Owns a board, sets it up for a level and returns it cast to a board type.
 */
using Belsavel.Levels;

namespace Belsavel.Puzzle
{
	public interface IPuzzleBoardController
	{
		IPuzzleBoard Board { get; }
		
		void SetupForLevel( ILevelDataMessage msg );
		T BoardAsType<T>() where T : IPuzzleBoard;
	}
}
