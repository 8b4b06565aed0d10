/*
 * Extends the expansion data source with a lookup of the IQuest tied to an expansion id.
 */
using Belsavel.Core;
using Belsavel.Quests;
using Belsavel.Expansion;

namespace Belsavel.Game
{
	public interface IAppExpansionFeatureDatasource : IExpansionFeatureDatasource
	{
		IQuest QuestForExpansion(int expansionId);
	}
}
