namespace Belsavel.CellBoard
{
	/// <summary>
	/// The framework's list of expansions by id, read as IExpansionMessage.
	/// </summary>
	public class SharedExpansionList : ExpansionList<IExpansionMessage, SharedExpansionList>
	{
	}
}
