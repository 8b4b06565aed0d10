/*
 * Extends the board expansion feature with an accessor that reads the base feature's model as the
 * app-specific expansion feature model.
 */
namespace Belsavel.CellBoard
{
    using Belsavel.Game;
    using Belsavel.Quests;
    using Belsavel.Shop;

    public class AppBoardExpansionFeature : BoardExpansionFeature
    {
        protected AppBoardExpansionFeatureModel AppModel
        {
            get { return (AppBoardExpansionFeatureModel)Model; }
        }
    }
}
