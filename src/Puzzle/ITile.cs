/*
 * Tile that holds its settable slot coordinates.
 */
namespace Belsavel.Puzzle
{
	public interface ITile
	{
		int SlotX { get; set; }
		int SlotY { get; set; }
	}
}
