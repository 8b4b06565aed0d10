/*
 * Applies a reward and supplies sprite names and display text.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Rewards
{
	public interface IReward
	{
		void Apply();
		
		string DisplaySpriteName();
		string DisplayInteractiveSpriteName();
		string DisplayText();
	}
}
