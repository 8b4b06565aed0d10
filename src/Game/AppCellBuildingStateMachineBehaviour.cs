/*
 * Gives app-level state behaviours a typed building accessor. The cast throws if BuildingBehaviour
 * is not an AppCellBuildingBehaviour.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppCellBuildingStateMachineBehaviour : CellBuildingStateMachineBehaviour
    {
        public AppCellBuildingBehaviour AppBuildingBehaviour { get { return (AppCellBuildingBehaviour)BuildingBehaviour; } }
    }
}
