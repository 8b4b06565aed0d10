/*
 * Garden harvest model that adds nothing to HarvestCraftModel beyond passing the cell id.
 */
using Belsavel.Crafting;
using System;

namespace Belsavel.Game
{
    public class HarvestGardenCraftModel : HarvestCraftModel
    {
        public HarvestGardenCraftModel(UInt64 cellId) : base(cellId)
        {
        }
    }
}
