namespace Belsavel.CellBoard
{
	/// <summary>
	/// An expansion's message as the expansion list stores it: the framework's fields live in
	/// BaseExpansion, and a game's message wraps them with its own.
	/// </summary>
	public interface IExpansionMessage
	{
		ExpansionMessage BaseExpansion { get; }
	}
}
