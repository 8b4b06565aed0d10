using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The order board's list area inside the OrderBoardView; it is handed its controller each time
    /// the board is shown.
    /// </summary>
    public class OrderBoardCollectionView : MonoBehaviour, IConfigurable<OrderBoardCollectionViewController>
    {
        OrderBoardCollectionViewController _controller;

        public void Configure(OrderBoardCollectionViewController controller)
        {
            _controller = controller;
        }
    }
}
