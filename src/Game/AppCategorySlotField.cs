namespace Belsavel.Game
{
	/// <summary>
	/// Protobuf field numbers of AppCategorySlotMessage.
	/// </summary>
	public enum AppCategorySlotField
	{
		kBaseCategorySlot = 1,
		kItemIds = 2
	}
}
