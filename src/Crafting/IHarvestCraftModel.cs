/*
 * Combines a bool HarvestCraft with the int ErrorCode inherited from IErrorTracker.
 */
using Belsavel.Core.GameContext;
using Belsavel.ErrorHandling;

namespace Belsavel.Crafting
{
	public interface IHarvestCraftModel : IErrorTracker
	{
		bool HarvestCraft();
	}
}
