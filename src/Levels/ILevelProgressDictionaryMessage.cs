/*
 * Exposes a read-only LevelProgressDictionaryMessage.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Levels
{
	public interface ILevelProgressDictionaryMessage
	{
		LevelProgressDictionaryMessage LevelProgressDictionary { get; }
	}
}
