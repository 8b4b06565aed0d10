using Belsavel.Core.GameContext;

using System.Collections.Generic;

namespace Belsavel.Rewards
{
	/// <summary>
	/// Interface to make IReward and IRewardDescriptor context free
	/// This simplifies use of the current set of IReward classes so you
	/// can apply actions without the context of a game.
	/// </summary>
	public interface IRewardFactory
	{
		/// <summary>
		/// Can give several rewards, one for each part of the descriptor.
		/// </summary>
		List<IReward> MakeRewardsWithDescriptor( IRewardDescriptor descriptor );
	}
}
