/*
 * Sets up a puzzle game for the given level data.
 */
using Belsavel.Levels;

namespace Belsavel.Puzzle
{
    public interface IPuzzleGameController
	{

        void SetupForLevel(ILevelDataMessage msg);
    }
}
