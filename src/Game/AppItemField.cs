namespace Belsavel.Game
{
	/// <summary>
	/// Protobuf field numbers of AppItemMessage.
	/// </summary>
	public enum AppItemField
	{
		kBaseItem = 1,
		kCellboardItem = 2,
		kApplianceItem = 3,
		kIngredientItem = 4,
		kGrocerItem = 5,
		kUnlockCost = 6,
		kUnlockFavorCost = 7,
		kItemLimits = 8,
		kPartItem = 9,
		kUnlockFoodCost = 10,
		kDisplayOrder = 11
	}
}
