/*
 * Read-only quick-sell confirmation data: thumbnail and name strings, then int reward value,
 * count, social cost and favor cost.
 */
using Belsavel.Game;

namespace Belsavel.Game
{
    public interface ICounterConfirmQuickSellViewDataSource
	{
        string ItemThumbnail { get; }
        string ItemName { get; }
        int ItemRewardValue { get; }
        int ItemCount { get; }
        int ItemSocialCost { get; }
        int ItemFavorCost { get; }
	}
}
