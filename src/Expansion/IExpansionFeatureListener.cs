/*
 * Starting an expansion returns bool; finishing takes the expansion id and a ground tile id.
 */
namespace Belsavel.Expansion
{
	public interface IExpansionFeatureListener
	{
		bool StartUserExpansion( int expansionId );
		void FinishUserExpansion( int expansionId, int groundTileId );
	}
}
