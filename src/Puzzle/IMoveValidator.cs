/*
 * The params array accepts any number of slots, as in IsValidMove(board, a, b).
 */
namespace Belsavel.Puzzle
{
	public interface IMoveValidator
	{
		bool IsValidMove( IPuzzleBoard board, params ITileSlot[] slots );
	}
}
