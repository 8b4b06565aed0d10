namespace Belsavel.Items
{
	/// <summary>
	/// The item categories the framework gives meaning to, as values of
	/// CellBoardItemMessage.category. A currency item names its CurrencyManager.CurrencyType in
	/// subCategory. The game's own categories (Belsavel.Game.ShopCategory) take the values after
	/// these.
	/// </summary>
	public enum Category
	{
		None = 0,
		Currency = 1,
		Ground = 2,
		Wall = 3,
		WallDeco = 4,
		Door = 5,
		Recipe = 6
	}
}
