/*
 * Applies an IRewardDescriptor at a Vector3 world position.
 */
using UnityEngine;
using Belsavel.Core.GameContext;
using Belsavel.Rewards;

namespace Belsavel.Loot
{
	public interface ILootDropHandler
	{
		void ApplyReward( IRewardDescriptor reward, Vector3 position );
	}
}
