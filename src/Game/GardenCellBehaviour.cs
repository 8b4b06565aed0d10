using Belsavel.CellBoard;
using Belsavel.Crafting;
using Belsavel.UI;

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

        /// <summary>
        /// With no room in storage for the product, the player is told that storage is full.
        /// </summary>
        public override bool HarvestCraft()
        {
            if (base.HarvestCraft())
            {
                return true;
            }
            if (HarvestModel.ErrorCode() == HarvestCraftModel.CANNOT_HARVEST_CRAFT_NO_STORAGE)
            {
                StorageFullViewController.Present(new StorageFullViewController(() => {}), ViewPresentation.Immediate);
            }
            return false;
        }
    }
}
