/*
 * Read-only thumbnail, name and count shown when confirming a discard.
 */
using Belsavel.Game;

namespace Belsavel.Game
{
	public interface ICounterConfirmDiscardViewDataSource
	{
        string ItemThumbnail { get; }
        string ItemName { get; }
        int ItemCount { get; }
	}
}
