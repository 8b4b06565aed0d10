/*
 * Exposes the base CategorySlotMessage.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Market
{
    public interface ICategorySlotMessage
	{
        CategorySlotMessage BaseCategorySlot { get; }
    }
}
