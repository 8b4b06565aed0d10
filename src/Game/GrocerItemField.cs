namespace Belsavel.Game
{
	/// <summary>
	/// Protobuf field numbers of GrocerItemMessage.
	/// </summary>
	public enum GrocerItemField
	{
		kGrocerType = 1,
		kMaxStock = 2,
		kDisplayOrder = 3,
		kMinExpansionCount = 4,
		kNpcThumbnail = 5,
		kLockedMessageHeader = 6,
		kLockedMessageDescription = 7,
		kGuideName = 8,
		kGuideJob = 9,
		kHeaderThumbnail = 10
	}
}
