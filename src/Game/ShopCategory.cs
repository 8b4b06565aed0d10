namespace Belsavel.Game
{
	/// <summary>
	/// The game's item categories (values of CellBoardItemMessage.category) that the code tells
	/// apart; they follow the framework's Belsavel.Items.Category values, as both name values of
	/// the one field.
	/// </summary>
	public enum ShopCategory
	{
		Customer = 7,
		ConstructablePart = 8
	}
}
