/*
 * Exposes a read-only LevelDataDictionaryMessage.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Levels
{
	public interface  ILevelDataDictionaryMessage
	{
		LevelDataDictionaryMessage LevelDataDictionary { get; }
	}
}
