namespace Belsavel.Items
{
	/// <summary>
	/// The framework's list of items by id, read as plain item messages.
	/// </summary>
	public class ItemList : BaseItemList<IItemMessage, ItemList>
	{
	}
}
