/*
 * Read-only item thumbnail, name, count and fertilize cost, plus sell and discard tap handlers.
 */
namespace Belsavel.Game
{
	public interface ICounterProgressViewDataSource
	{
		string ItemThumbnail { get; }
		string ItemName { get; }
		int ItemCount { get; }
		int FertilizeCost { get; }

		void OnSellTapped();
		void OnDiscardTapped();
	}
}
