/*
 * Mutable struct of two strings, an image URL and amount text, copied on assignment.
 */
namespace Belsavel.Game
{
	public struct RewardViewConfig
	{
		public string rewardImageURL;
		public string rewardAmountText;
	}
}
