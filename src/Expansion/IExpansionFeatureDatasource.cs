/*
 * Counts user expansions, fetches one by expansion id and adds a UserExpansionMessage.
 */
using Belsavel.CellBoard;

namespace Belsavel.Expansion
{
	public interface IExpansionFeatureDatasource
	{
		int NumUserExpansions();
		UserExpansionMessage UserExpansion( int expansionId );
		void AddUserExpansion( UserExpansionMessage expansion );
	}
}
