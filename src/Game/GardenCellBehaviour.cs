using Belsavel.CellBoard;
using Belsavel.Crafting;

namespace Belsavel.Game
{
    /// <summary>
    /// Represents the game logic and display of a garden cell.
    /// </summary>
    public class GardenCellBehaviour : CraftCellBehaviour
    {
        /// <summary>
        /// Returns the <see cref="IHarvestCraftModel"/> for the garden.
        /// </summary> 
        protected override IHarvestCraftModel LoadHarvestCraftModel(ulong cellId)
        {
            // Gardens use a garden-specific harvest model for their cell.
            return new HarvestGardenCraftModel(cellId);
        }
    }
}
