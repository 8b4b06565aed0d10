/*
 * Exposes a read-only LevelDataMessage used by board and game setup.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Levels
{
	public interface ILevelDataMessage
	{
		LevelDataMessage LevelData { get; }
	}
}
