namespace Belsavel.Core
{
	/// <summary>
	/// A matchable about one item, identified by its item id.
	/// </summary>
	public interface IItemMatchable : IMatchable
	{
		int ItemId { get; }
	}
}
