/*
 * StartCraft takes a craft id and Fertilize takes nothing, both returning bool, beside read-only
 * int maturity, time and cost values.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Crafting
{
	public interface ICraftModel
	{
		bool StartCraft(int craftId);
		bool Fertilize();
		
		int CraftMaturity { get; }
		int CraftTimeElapsed { get; }
		int CraftTimeRemaining { get; }
		int FertilizeCost { get; }
	}
}
