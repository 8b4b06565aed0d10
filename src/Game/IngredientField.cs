namespace Belsavel.Game
{
	/// <summary>
	/// Protobuf field numbers of IngredientItemMessage.
	/// </summary>
	public enum IngredientField
	{
		kIngredientTypeMask = 1,
		kBuildMaturity = 2,
		kBuildFertilizeCost = 3
	}
}
