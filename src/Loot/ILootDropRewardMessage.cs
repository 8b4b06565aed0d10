/*
 * Returns the IRewardDescriptor carried by a loot drop.
 */
using Belsavel.Rewards;

namespace Belsavel.Loot
{
	public interface ILootDropRewardMessage
	{
		IRewardDescriptor getReward();
	}
}
