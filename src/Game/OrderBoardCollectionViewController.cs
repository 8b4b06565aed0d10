namespace Belsavel.Game
{
    /// <summary>
    /// Drives the order board's list for its OrderBoardViewController. The game has no order data
    /// yet, so presenting it only configures the list view with this controller.
    /// </summary>
    public class OrderBoardCollectionViewController
    {
        OrderBoardCollectionView _view;
        OrderBoardViewController _orderBoardViewController;

        public OrderBoardCollectionViewController(OrderBoardCollectionView inView, OrderBoardViewController inController)
        {
            _view = inView;
            _orderBoardViewController = inController;
        }

        /// <summary>
        /// Shown at once, inside the order board dialog, without going through the presentation queue.
        /// </summary>
        public static void Present(OrderBoardCollectionViewController controller)
        {
            controller.ShowView();
        }

        void ShowView()
        {
            _view.Configure(this);
        }
    }
}
