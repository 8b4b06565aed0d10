/*
 * Exposes a read-only LevelProgressMessage.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Levels
{
	public interface ILevelProgressMessage
	{
		LevelProgressMessage LevelProgress{ get; }
	}
}
