using Belsavel.Core.GameContext;

namespace Belsavel.Rewards
{
	/// <summary>
	/// Amounts and unlocks for a reward; a field at zero adds nothing.
	/// </summary>
	public interface IRewardDescriptor
	{
		int		Cash			{ get; }
		int 	Cash2 			{ get; }
		int 	Experience		{ get; }
		int 	FavorPoints		{ get; }
		int 	Food 			{ get; }
		int 	Stars 			{ get; }
		int		Energy			{ get; }
		
		/// <summary>
		/// Item reward, applied only when ApplyItemReward is set.
		/// </summary>
		int		ItemId			{ get; }
		int		ItemQuantity	{ get; }

		bool	ApplyItemReward			{ get; }
        /// <summary>
        /// When set, storage room is checked before items are granted.
        /// </summary>
        bool	CheckStorageCapacity 	{ get; }
		
		// Unlockers follow... going to a factory approach would be way too cumbersome for our needs
		int		UnlockItemId		{ get; }
		/// <summary>
		/// Ids of the craft and expansion this reward unlocks.
		/// </summary>
		int		UnlockCraftId		{ get; }
		int 	UnlockExpansionId	{ get; }
	}
}
