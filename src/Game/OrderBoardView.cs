/*
 * OrderBoardViewController hands itself to this view through Configure. When the dialog begins to
 * show, the view asks that controller to present the collection view. Configure therefore has to
 * come before showing.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class OrderBoardView : MonoBehaviour, IConfigurable<OrderBoardViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField]
        private OrderBoardCollectionView _collectionView;

        OrderBoardViewController _controller;

        void Awake()
        {
            // Makes sure the show/hide helper exists so OnViewShowBegin is called.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void Configure(OrderBoardViewController controller)
        {
            _controller = controller;
        }

        public void OnViewShowBegin(GameObject view)
        {
            _controller.PresentCollectionViewController(_collectionView);
        }
    }
}
