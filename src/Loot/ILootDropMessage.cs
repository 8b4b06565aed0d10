/*
 * Extends IComparable so drops can be sorted, and offers validity, reward and base message.
 */
using System;
using Belsavel.Core.GameContext;

namespace Belsavel.Loot
{
	public interface ILootDropMessage : IComparable
	{
		bool IsValid();
		ILootDropRewardMessage GetLootDropReward();
		BaseLootDropMessage BaseLootDrop();
	}
}
